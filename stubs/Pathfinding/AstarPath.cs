// Stand-in for the A* Pathfinding Project 4.3's AstarPath component and its AstarData (the real
// package is not available here): the scene's pathfinding object holding the graphs, scanning them,
// updating the nodes inside bounds and answering nearest node queries. Written for this project from
// the game's calls and the package's documented behaviour; it is not the real package and contains
// none of its code. Everything runs at once on the calling thread.
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    /// <summary>The AstarPath of the scene, set in Awake.</summary>
    public static AstarPath active;

    /// <summary>The graphs.</summary>
    public AstarData data = new AstarData();

    /// <summary>Nearest node queries with constrainDistance return no node farther than this.</summary>
    public float maxNearestNodeDistance = 100f;

    /// <summary>Scan the graphs in Awake (the game adds its graphs later and scans them itself).</summary>
    public bool scanOnStartup = true;

    protected virtual void Awake()
    {
        active = this;
        if (scanOnStartup) Scan();
    }

    protected virtual void OnDestroy()
    {
        if (active == this) active = null;
    }

    /// <summary>Scans all graphs.</summary>
    public void Scan()
    {
        foreach (var graph in data.graphs)
        {
            if (graph != null) graph.Scan_Internal();
        }
    }

    /// <summary>Rescans the nodes of every graph that lie inside the bounds (grown by the nodes'
    /// collision radius), at once.</summary>
    public void UpdateGraphs(Bounds bounds)
    {
        foreach (var graph in data.graphs)
        {
            if (graph != null) graph.Update_Bounds(bounds);
        }
    }

    /// <summary>The nearest node the constraint accepts, over the graphs the constraint accepts
    /// (its graph mask); position is the query point clamped onto that node.</summary>
    public NNInfo GetNearest(Vector3 position, NNConstraint constraint)
    {
        if (constraint == null) constraint = NNConstraint.None;
        var best = new NNInfo(null, position);
        float best_sqr = float.PositiveInfinity;
        var all = data.graphs;
        for (int i = 0; i < all.Length; i++)
        {
            var graph = all[i];
            if (graph == null || !constraint.SuitableGraph(i, graph)) continue;
            var info = graph.GetNearestForce(position, constraint);
            if (info.node == null) continue;
            float dx = info.position.x - position.x;
            float dy = info.position.y - position.y;
            float sqr = dx * dx + dy * dy;
            if (sqr < best_sqr)
            {
                best_sqr = sqr;
                best = info;
            }
        }
        return best;
    }
}

namespace Pathfinding
{
    /// <summary>The graphs of an AstarPath.</summary>
    public class AstarData
    {
        /// <summary>The graphs; a graph's index here is its graphIndex.</summary>
        public NavGraph[] graphs = new NavGraph[0];

        /// <summary>Adds a new graph of the type (a NavGraph subclass) and returns it; scan to build its nodes.</summary>
        public NavGraph AddGraph(Type type)
        {
            if (type == null || !typeof(NavGraph).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException("Cannot add a graph of type " + type);
            }
            var graph = (NavGraph)Activator.CreateInstance(type);
            graph.graphIndex = (uint)graphs.Length;
            var list = new List<NavGraph>(graphs) { graph };
            graphs = list.ToArray();
            return graph;
        }

        /// <summary>Removes all graphs; their nodes are destroyed.</summary>
        public void ClearGraphs()
        {
            foreach (var graph in graphs)
            {
                if (graph != null) graph.Destroy_Nodes();
            }
            graphs = new NavGraph[0];
        }

        /// <summary>The first graph the predicate accepts, or null.</summary>
        public NavGraph FindGraph(Func<NavGraph, bool> predicate)
        {
            foreach (var graph in graphs)
            {
                if (graph != null && predicate(graph)) return graph;
            }
            return null;
        }

        internal bool Has_Graphs()
        {
            foreach (var graph in graphs)
            {
                if (graph != null) return true;
            }
            return false;
        }
    }
}
