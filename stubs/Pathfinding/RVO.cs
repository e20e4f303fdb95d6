// Stand-in for the local avoidance parts of the A* Pathfinding Project 4.3 (the real package is not
// available here): RVOController and RVODestinationCrowdedBehavior hold the settings the game
// changes; no avoidance is simulated. Written for this project from the game's calls and the
// package's documented behaviour; it is not the real package and contains none of its code.
using UnityEngine;

namespace Pathfinding.RVO
{
    /// <summary>The local avoidance agent of a unit. It holds its settings; agents do not avoid each other here.</summary>
    public class RVOController : MonoBehaviour
    {
        /// <summary>How strongly other agents give way to this one (0 to 1).</summary>
        public float priority = 0.5f;
    }

    /// <summary>Stops an agent whose destination is crowded. Without avoidance it only keeps its enabled flag.</summary>
    public struct RVODestinationCrowdedBehavior
    {
        /// <summary>Turns the behaviour on or off.</summary>
        public bool enabled;

        public RVODestinationCrowdedBehavior(bool enabled, float densityFraction, bool returnAfterBeingPushedAway)
        {
            this.enabled = enabled;
        }

        /// <summary>Marks the destination as no longer reached, so the agent tries again to move on.
        /// Without avoidance it is never marked reached, so there is nothing to clear.</summary>
        public void ClearDestinationReached() {}
    }
}
