// Stand-in for the path search of the A* Pathfinding Project 4.3 (the real package is not available
// here): a plain A* over one grid graph, run at once on the calling thread. Written for this project
// from the game's calls and the package's documented behaviour; it is not the real package and
// contains none of its code.
using System;
using System.Collections.Generic;

namespace Pathfinding
{
    /// <summary>A* over a grid graph: 8 neighbours, a diagonal step only when both side nodes can be
    /// entered (no corner cutting), step costs 1 and √2 node sizes, the octile distance as estimate.
    /// The arrays are kept between searches of the same graph.</summary>
    internal sealed class GridPathfinder
    {
        const float Diagonal_Cost = 1.41421356f;

        float[] m_Cost;
        int[] m_Parent;
        int[] m_Seen;
        int[] m_Closed;
        int m_Search;
        readonly PriorityQueue<int, float> m_Open = new PriorityQueue<int, float>();

        public List<GridNode> Find(GridGraph graph, GridNode start, GridNode end, int traversable_tags)
        {
            var nodes = graph.nodes;
            int width = graph.Scanned_Width;
            int depth = graph.Scanned_Depth;
            int count = nodes.Length;
            if (m_Cost == null || m_Cost.Length != count)
            {
                m_Cost = new float[count];
                m_Parent = new int[count];
                m_Seen = new int[count];
                m_Closed = new int[count];
                m_Search = 0;
            }
            m_Search++;
            if (m_Search == int.MaxValue)
            {
                Array.Clear(m_Seen, 0, count);
                Array.Clear(m_Closed, 0, count);
                m_Search = 1;
            }
            m_Open.Clear();

            int start_index = start.m_Y * width + start.m_X;
            int end_index = end.m_Y * width + end.m_X;
            int end_x = end.m_X;
            int end_y = end.m_Y;

            m_Cost[start_index] = 0f;
            m_Parent[start_index] = -1;
            m_Seen[start_index] = m_Search;
            m_Open.Enqueue(start_index, Estimate(start.m_X, start.m_Y, end_x, end_y));

            int nearest = start_index;
            float nearest_estimate = Estimate(start.m_X, start.m_Y, end_x, end_y);

            while (m_Open.Count > 0)
            {
                int current = m_Open.Dequeue();
                if (m_Closed[current] == m_Search) continue;
                m_Closed[current] = m_Search;
                if (current == end_index)
                {
                    nearest = current;
                    break;
                }

                int cx = current % width;
                int cy = current / width;
                float estimate = Estimate(cx, cy, end_x, end_y);
                if (estimate < nearest_estimate)
                {
                    nearest_estimate = estimate;
                    nearest = current;
                }

                // Which of the four direct neighbours can be entered; a diagonal step needs both
                // nodes beside it (no corner cutting).
                bool right = cx + 1 < width && Enterable(nodes[current + 1], traversable_tags);
                bool left = cx > 0 && Enterable(nodes[current - 1], traversable_tags);
                bool up = cy + 1 < depth && Enterable(nodes[current + width], traversable_tags);
                bool down = cy > 0 && Enterable(nodes[current - width], traversable_tags);
                float cost_here = m_Cost[current];

                if (right) Open(current + 1, current, cost_here + 1f, cx + 1, cy, end_x, end_y);
                if (left) Open(current - 1, current, cost_here + 1f, cx - 1, cy, end_x, end_y);
                if (up) Open(current + width, current, cost_here + 1f, cx, cy + 1, end_x, end_y);
                if (down) Open(current - width, current, cost_here + 1f, cx, cy - 1, end_x, end_y);
                if (right && up && Enterable(nodes[current + width + 1], traversable_tags)) Open(current + width + 1, current, cost_here + Diagonal_Cost, cx + 1, cy + 1, end_x, end_y);
                if (right && down && Enterable(nodes[current - width + 1], traversable_tags)) Open(current - width + 1, current, cost_here + Diagonal_Cost, cx + 1, cy - 1, end_x, end_y);
                if (left && up && Enterable(nodes[current + width - 1], traversable_tags)) Open(current + width - 1, current, cost_here + Diagonal_Cost, cx - 1, cy + 1, end_x, end_y);
                if (left && down && Enterable(nodes[current - width - 1], traversable_tags)) Open(current - width - 1, current, cost_here + Diagonal_Cost, cx - 1, cy - 1, end_x, end_y);
            }

            var path = new List<GridNode>();
            for (int index = nearest; index >= 0; index = m_Parent[index]) path.Add(nodes[index]);
            path.Reverse();
            return path;
        }

        void Open(int next, int from, float cost, int x, int y, int end_x, int end_y)
        {
            if (m_Closed[next] == m_Search) return;
            if (m_Seen[next] == m_Search && cost >= m_Cost[next]) return;
            m_Seen[next] = m_Search;
            m_Cost[next] = cost;
            m_Parent[next] = from;
            // A slightly larger weight on the estimate breaks ties toward the goal.
            m_Open.Enqueue(next, cost + Estimate(x, y, end_x, end_y) * 1.001f);
        }

        static bool Enterable(GridNode node, int traversable_tags)
        {
            return node != null && node.m_Walkable && ((traversable_tags >> (int)node.m_Tag) & 1) != 0;
        }

        /// <summary>The octile distance: the shortest 8-neighbour distance without obstacles.</summary>
        static float Estimate(int x, int y, int end_x, int end_y)
        {
            int dx = Math.Abs(x - end_x);
            int dy = Math.Abs(y - end_y);
            int diagonal = Math.Min(dx, dy);
            return (dx + dy - 2 * diagonal) + diagonal * Diagonal_Cost;
        }
    }
}
