// Stand-in for the A* Pathfinding Project's AstarPath component (not available here): the scene's
// pathfinding object. Written from the game's calls and the package's documented behaviour.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    protected virtual void Awake() { active = this; }
    protected virtual void OnDestroy() { if (active == this) active = null; }

    /// <summary>Rescans the part of the graphs inside bounds.</summary>
    public void UpdateGraphs(Bounds bounds) {}
}
