// Stand-in for the A* Pathfinding Project 4.3's Seeker component (the real package is not available
// here): it holds which graphs and tags the agent's paths may use; AIPath reads them when it searches.
// Written for this project from the game's calls and the package's documented behaviour; it is not
// the real package and contains none of its code.
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour
    {
        /// <summary>The graphs paths may use (a bit per graph index); all by default.</summary>
        public GraphMask graphMask = GraphMask.everything;

        /// <summary>The tags paths may enter (a bit per tag); all by default.</summary>
        public int traversableTags = -1;
    }
}
