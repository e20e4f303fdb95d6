// Stand-in for the A* Pathfinding Project 4.3's AIPath movement script (the real package is not
// available here): it searches a path to its destination over the graphs its Seeker allows and moves
// the transform it sits on along it at maxSpeed. Written for this project from the game's calls and
// the package's documented behaviour; it is not the real package and contains none of its code.
//
// Plain on purpose: paths are searched at once in Update (no threads), the agent moves at a constant
// maxSpeed in the XY plane (no acceleration or slowdown), turns at once, and agents do not avoid
// each other.
using System;
using System.Collections.Generic;
using Pathfinding.RVO;
using UnityEngine;

namespace Pathfinding
{
    /// <summary>What an agent does once within endReachedDistance of the end of its path.</summary>
    public enum CloseToDestinationMode
    {
        /// <summary>Stop there.</summary>
        Stop,
        /// <summary>Go on to the exact end of the path.</summary>
        ContinueToExactDestination,
    }

    [RequireComponent(typeof(Seeker))]
    public class AIPath : MonoBehaviour
    {
        /// <summary>A destination that moves is searched again at most this often, unless it jumped
        /// far compared with the distance to it.</summary>
        const float Min_Repath_Interval = 0.1f;

        /// <summary>Smoothing looks at most this many nodes ahead for a straight line.</summary>
        const int Max_Smoothing_Skip = 64;

        /// <summary>The speed in world units per second; 0 does not move.</summary>
        public float maxSpeed = 1f;
        /// <summary>Search paths by itself (every repathRate seconds and when the destination moves).</summary>
        public bool canSearch = true;
        /// <summary>Move along the path.</summary>
        public bool canMove = true;
        /// <summary>Turn the transform so that its up axis points along the movement.</summary>
        public bool enableRotation = true;
        /// <summary>Within this distance of the end of the path the end counts as reached.</summary>
        public float endReachedDistance = 0.2f;
        public CloseToDestinationMode whenCloseToDestination = CloseToDestinationMode.Stop;
        /// <summary>Seconds between automatic path searches.</summary>
        public float repathRate = 0.5f;
        /// <summary>The crowded-destination settings; without local avoidance only its enabled flag is kept.</summary>
        public RVODestinationCrowdedBehavior rvoDensityBehavior = new RVODestinationCrowdedBehavior(true, 0.5f, false);
        /// <summary>While true the agent does not move (it still searches paths).</summary>
        public bool isStopped;
        /// <summary>Called at the start of every path search, e.g. to update the destination first.</summary>
        [NonSerialized] public Action onSearchPath;

        [NonSerialized] Vector3 m_Destination = Vector3.positiveInfinity;
        [NonSerialized] Vector3 m_Velocity;
        [NonSerialized] List<Vector3> m_Path;
        [NonSerialized] float[] m_Length_From;
        [NonSerialized] int m_Waypoint;
        [NonSerialized] Vector3 m_Path_Destination;
        [NonSerialized] GridGraph m_Path_Graph;
        [NonSerialized] GridNode m_End_Node;
        [NonSerialized] int m_Path_Tags = -1;
        [NonSerialized] float m_Last_Search_Time = float.NegativeInfinity;
        [NonSerialized] bool m_Force_Search = true;
        [NonSerialized] bool m_Target_Reached_Sent;
        [NonSerialized] Seeker m_Seeker;

        /// <summary>Where the agent goes; positive infinity (the default) means nowhere.</summary>
        public Vector3 destination
        {
            get { return m_Destination; }
            set
            {
                if (!Is_Set(m_Destination) && Is_Set(value)) m_Force_Search = true;
                m_Destination = value;
            }
        }

        public Vector3 position { get { return transform.position; } }

        /// <summary>This frame's movement divided by the frame's time.</summary>
        public Vector3 velocity { get { return m_Velocity; } }

        /// <summary>The distance along the path to its end (in the XY plane); infinity without a path.</summary>
        public float remainingDistance
        {
            get
            {
                if (m_Path == null) return float.PositiveInfinity;
                return Distance_2D(position, m_Path[m_Waypoint]) + m_Length_From[m_Waypoint];
            }
        }

        /// <summary>True when the agent is within endReachedDistance of the end of its current path,
        /// also when that end is only the reachable point nearest an unreachable destination.</summary>
        public bool reachedEndOfPath
        {
            get { return m_Path != null && remainingDistance <= endReachedDistance; }
        }

        /// <summary>True when a destination is set and the agent is within endReachedDistance of it (in the XY plane).</summary>
        public bool reachedDestination
        {
            get { return Is_Set(m_Destination) && Distance_2D(position, m_Destination) <= endReachedDistance; }
        }

        protected virtual void Awake()
        {
            m_Seeker = GetComponent<Seeker>();
        }

        protected virtual void OnEnable()
        {
            m_Force_Search = true;
        }

        protected virtual void OnDisable()
        {
            Clear_Path();
            m_Velocity = Vector3.zero;
        }

        protected virtual void Update()
        {
            float delta_time = Time.deltaTime;

            if (canSearch && Is_Set(m_Destination) && Should_Search()) SearchPath();

            var before = transform.position;
            if (canMove && !isStopped && maxSpeed > 0f && delta_time > 0f && m_Path != null) Move(maxSpeed * delta_time);
            var after = transform.position;

            m_Velocity = delta_time > 0f ? (after - before) / delta_time : Vector3.zero;

            float moved_x = after.x - before.x;
            float moved_y = after.y - before.y;
            if (enableRotation && moved_x * moved_x + moved_y * moved_y > 1e-12f)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(moved_y, moved_x) * Mathf.Rad2Deg - 90f);
            }

            if (!m_Target_Reached_Sent && reachedEndOfPath)
            {
                m_Target_Reached_Sent = true;
                OnTargetReached();
            }
        }

        /// <summary>Searches a new path to the destination now (nothing happens without a destination).</summary>
        public void SearchPath()
        {
            onSearchPath?.Invoke();
            m_Force_Search = false;
            m_Last_Search_Time = Time.time;
            if (!Is_Set(m_Destination)) return;
            Calculate_Path();
        }

        /// <summary>Moves the agent to newPosition at once; by default the path is dropped and searched again.</summary>
        public void Teleport(Vector3 newPosition, bool clearPath = true)
        {
            transform.position = newPosition;
            m_Velocity = Vector3.zero;
            if (clearPath)
            {
                Clear_Path();
                m_Force_Search = true;
            }
        }

        /// <summary>Called once per path when the end of the path is reached.</summary>
        public virtual void OnTargetReached() {}

        // ------------------------------------------------------------------ searching

        Seeker Seeker_Component()
        {
            if (m_Seeker == null) m_Seeker = GetComponent<Seeker>();
            return m_Seeker;
        }

        bool Should_Search()
        {
            if (m_Force_Search) return true;
            // The path's graph was cleared or rescanned.
            if (m_Path != null && m_Path_Graph != null && (m_End_Node == null || m_End_Node.m_Destroyed)) return true;

            float age = Time.time - m_Last_Search_Time;
            if (age < 0f || age >= repathRate) return true;

            float moved = Distance_2D(m_Destination, m_Path_Destination);
            if (moved <= 1e-4f) return false;
            // A destination still inside the path's last node only moves the path's end point.
            if (Try_Move_End(m_Destination)) return false;
            if (age >= Min_Repath_Interval) return true;
            return moved > 0.1f * Distance_2D(position, m_Destination);
        }

        bool Try_Move_End(Vector3 new_destination)
        {
            if (m_Path == null) return false;
            if (m_Path_Graph != null)
            {
                if (m_End_Node == null || m_End_Node.m_Destroyed) return false;
                if (m_Path_Graph.Node_Containing(new_destination) != m_End_Node) return false;
                if (m_Path.Count >= 2 && !m_Path_Graph.Line_Of_Sight(m_Path[m_Path.Count - 2], new_destination, m_Path_Tags)) return false;
            }
            m_Path[m_Path.Count - 1] = new_destination;
            m_Path_Destination = new_destination;
            Measure_Path();
            return true;
        }

        void Calculate_Path()
        {
            var start = transform.position;
            var end = m_Destination;
            m_Path_Destination = end;

            var astar = AstarPath.active;
            if (astar == null || astar.data == null || !astar.data.Has_Graphs())
            {
                // Without graphs the agent goes straight.
                Set_Path(new List<Vector3> { start, end }, null, null);
                return;
            }

            var seeker = Seeker_Component();
            GraphMask mask = seeker != null ? seeker.graphMask : GraphMask.everything;
            int tags = seeker != null ? seeker.traversableTags : -1;

            // The graph is the allowed one with the walkable node nearest the start.
            var start_info = astar.GetNearest(start, new NNConstraint { graphMask = mask, tags = tags });
            var start_node = start_info.node as GridNode;
            if (start_node == null)
            {
                Clear_Path();
                return;
            }
            var graph = (GridGraph)start_node.Graph;

            // The end is the node nearest the destination among those connected to the start.
            var end_info = graph.GetNearestForce(end, new NNConstraint
            {
                graphMask = mask,
                tags = tags,
                constrainArea = true,
                area = (int)start_node.Area,
                constrainDistance = false,
            });
            var end_node = end_info.node as GridNode;
            if (end_node == null)
            {
                Clear_Path();
                return;
            }

            var nodes = graph.Find_Path(start_node, end_node, tags);
            var last_node = nodes[nodes.Count - 1];

            // The path runs from the start (clamped onto its node) through the node centres to the
            // destination clamped onto the end node: the destination itself when it lies on it.
            var points = new List<Vector3>(nodes.Count + 1) { start_info.position };
            for (int i = 1; i < nodes.Count - 1; i++) points.Add(graph.Node_Centre(nodes[i]));
            points.Add(last_node == end_node ? end_info.position : graph.Node_Centre(last_node));
            m_Path_Tags = tags;
            Set_Path(Smooth(points, graph, tags), graph, last_node);
        }

        /// <summary>Drops the points that can be skipped in a straight line over enterable nodes, so
        /// the agent does not zigzag from node centre to node centre.</summary>
        static List<Vector3> Smooth(List<Vector3> points, GridGraph graph, int tags)
        {
            if (points.Count <= 2) return points;
            var result = new List<Vector3> { points[0] };
            int anchor = 0;
            for (int j = 2; j < points.Count; j++)
            {
                if (j - anchor > Max_Smoothing_Skip || !graph.Line_Of_Sight(points[anchor], points[j], tags))
                {
                    anchor = j - 1;
                    result.Add(points[anchor]);
                }
            }
            result.Add(points[points.Count - 1]);
            return result;
        }

        void Set_Path(List<Vector3> points, GridGraph graph, GridNode end_node)
        {
            m_Path = points;
            m_Path_Graph = graph;
            m_End_Node = end_node;
            m_Waypoint = 0;
            m_Target_Reached_Sent = false;
            Measure_Path();
        }

        void Clear_Path()
        {
            m_Path = null;
            m_Length_From = null;
            m_Path_Graph = null;
            m_End_Node = null;
            m_Waypoint = 0;
        }

        /// <summary>m_Length_From[i] is the path's length from point i to its end.</summary>
        void Measure_Path()
        {
            int count = m_Path.Count;
            if (m_Length_From == null || m_Length_From.Length != count) m_Length_From = new float[count];
            m_Length_From[count - 1] = 0f;
            for (int i = count - 2; i >= 0; i--) m_Length_From[i] = m_Length_From[i + 1] + Distance_2D(m_Path[i], m_Path[i + 1]);
        }

        // ------------------------------------------------------------------ moving

        void Move(float step)
        {
            if (whenCloseToDestination == CloseToDestinationMode.Stop && remainingDistance <= endReachedDistance) return;

            var current = transform.position;
            float x = current.x;
            float y = current.y;
            int last = m_Path.Count - 1;
            while (step > 0f)
            {
                var target = m_Path[m_Waypoint];
                float dx = target.x - x;
                float dy = target.y - y;
                float distance = (float)Math.Sqrt(dx * dx + dy * dy);
                if (distance <= step)
                {
                    x = target.x;
                    y = target.y;
                    step -= distance;
                    if (m_Waypoint >= last) break;
                    m_Waypoint++;
                }
                else
                {
                    x += dx / distance * step;
                    y += dy / distance * step;
                    step = 0f;
                }
            }
            if (x != current.x || y != current.y) transform.position = new Vector3(x, y, current.z);
        }

        static bool Is_Set(Vector3 point)
        {
            return !float.IsInfinity(point.x) && !float.IsNaN(point.x) && !float.IsInfinity(point.y) && !float.IsNaN(point.y);
        }

        static float Distance_2D(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
