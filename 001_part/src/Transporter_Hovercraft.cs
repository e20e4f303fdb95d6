/*
 * Carries units on visible seats and lands them on the shore. Seats and exits are the children of
 * Transport_Positions and Unboard_Positions, so the seat count sets the capacity. Each boarded
 * unit stays active, loses its AIPath and RVOController, and is moved onto its seat every
 * FixedUpdate. Unboard_All either unloads at once or first drives to the nearest shoreline. The
 * door must be open before the base unload runs, and On_Door_Opened finishes an unload that was
 * waiting for it. Each leaving unit walks out past an exit point and has its tasks stopped
 * afterwards.
 */
using System;
using System.Collections.Generic;
using Pathfinding;
using Pathfinding.RVO;
using SuperTiled2Unity;
using UnityEngine;

public class Transporter_Hovercraft : Transporter {
    protected const string m_Transport_Positions_Name = "Transport_Positions";
    protected const string m_Unboard_Positions_Name = "Unboard_Positions";
    [SerializeField]
    [ReadOnly]
    protected Transported_Unit_Position_List m_Transported_Unit_Positions;
    [Tooltip("Whether the hovercraft door is currently opened and thus can unboard units.")]
    [SerializeField]
    [ReadOnly]
    protected bool m_Door_Open = false;
    [Tooltip("True of the transporter should unboard all units as soon as the door is opened.")]
    [SerializeField]
    [ReadOnly]
    protected bool m_Unboard_All = false;
    /// <summary>
    /// Compared with the squared speed, so the door closes once the speed exceeds about 0.32 units
    /// per second.
    /// </summary>
    protected const float m_Min_Speed_Square = .1f;
    protected AIPath m_AIPath;
    protected Animator m_Animator;
    protected GridGraph m_Graph_Land;
    protected GridGraph m_Graph_Water;
    protected Identity m_Identity;
    protected Movement m_Movement;
    protected Transform m_Transport_Positions;
    protected Transform m_Unboard_Positions;

    [Serializable]
    protected class Transported_Unit_Position {
        public Serialized_Identity_Reference m_Identity;
        public Serialized_Transform_Reference m_Transport_Position;
    }

    [Serializable]
    protected class Transported_Unit_Position_List:IGUIDSerializationCallbackReceiver {
        public List<Transported_Unit_Position> m_Transported_Unit_Positions;

        public virtual void Deserialize_GameObject_References() {
            foreach (Transported_Unit_Position transported_unit_position in m_Transported_Unit_Positions) {
                transported_unit_position.m_Identity.Deserialize_GameObject_References();
                transported_unit_position.m_Transport_Position.Deserialize_GameObject_References();
            }
        }

        public virtual bool Contains_Transport_Position(Transform transport_position) {
            foreach (Transported_Unit_Position transported_unit_position in m_Transported_Unit_Positions) {
                if (transported_unit_position.m_Transport_Position.Get() == transport_position) {
                    return true;
                }
            }
            return false;
        }
    }

    protected virtual void Awake() {
        m_AIPath = GetComponent<AIPath>();
        m_Identity = GetComponent<Identity>();
        m_Movement = GetComponent<Movement>();
        m_Animator = transform.parent.GetComponentInChildren<Animator>();
        m_Transport_Positions = transform.Find(m_Transport_Positions_Name);
        m_Unboard_Positions = transform.Find(m_Unboard_Positions_Name);
    }

    /// <summary>
    /// Looks up the land and water grid graphs of the unit's super map by name;
    /// Get_Nearest_Shoreline needs both of them set.
    /// </summary>
    protected virtual void On_Seeker_Graph_Change() {
        SuperMap superMap = GetComponent<Identity>().Get_SuperMap();
        m_Graph_Land = (GridGraph) AstarPath.active.data.FindGraph(
            graph => graph.name == Astar_Graph_Names.Ground_Small(superMap));
        m_Graph_Water = (GridGraph) AstarPath.active.data.FindGraph(
            graph => graph.name == Astar_Graph_Names.Water(superMap));
    }

    public override bool Can_Board(Identity identity) {
        return Has_Free_Transport_Position() && base.Can_Board(identity);
    }

    protected virtual void On_Stop_Task() {
        m_Unboard_All = false;
    }

    /// <summary>
    /// The hovercraft drives to the unit instead of the unit walking to the hovercraft.
    /// </summary>
    public override void On_Move_To_Transporter(Movement movement) {
        m_Movement.Move_To_Target(movement.transform);
    }

    public override bool Board_Unit(Identity identity) {
        // The seat is only looked up here; it is recorded only after the base accepts the unit.
        Transform transport_position = Get_Free_Transport_Position();
        if (transport_position == null || !base.Board_Unit(identity)) {
            return false;
        }
        // Stops the hovercraft's own task if m_Movement reports it is following, such as after
        // On_Move_To_Transporter sent it to this unit.
        if (m_Movement.Is_Following()) {
            transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
        }
        identity.transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
        // Pathing and avoidance are turned off so the unit's own movement does not pull against
        // the seat placement done in FixedUpdate.
        identity.GetComponent<AIPath>().enabled = false;
        identity.GetComponent<RVOController>().enabled = false;
        m_Transported_Unit_Positions.m_Transported_Unit_Positions.Add(
            new Transported_Unit_Position() {
                m_Identity = new Serialized_Identity_Reference(identity),
                m_Transport_Position = new Serialized_Transform_Reference(transport_position)
            });
        if (!Has_Free_Transport_Position()) {
            m_Animator.SetTrigger("Door_Close");
            m_Door_Open = false;
        }
        return true;
    }

    protected virtual void FixedUpdate() {
        // Skipped while deserializing, when the seat references may not resolve yet.
        if (m_IsDeserializing) {
            return;
        }
        foreach (Transported_Unit_Position unit_position in m_Transported_Unit_Positions.m_Transported_Unit_Positions) {
            unit_position.m_Identity.Get().transform.position = unit_position.m_Transport_Position.Get().position;
        }
        if (m_Door_Open) {
            if (m_AIPath.velocity.sqrMagnitude > m_Min_Speed_Square) {
                m_Animator.SetTrigger("Door_Close");
                m_Door_Open = false;
            }
        }
    }

    public virtual void On_Door_Opened() {
        m_Door_Open = true;
        if (m_Unboard_All) {
            m_Unboard_All = false;
            base.Unboard_All(true);
        }
    }

    /// <summary>
    /// With force the hovercraft unloads where it is; otherwise it first moves to the nearest
    /// shoreline, and OnReachedDestination resumes the unload.
    /// </summary>
    public override void Unboard_All(bool force) {
        m_Unboard_All = true;
        if (force) {
            Unboard_All_Now();
        } else {
            m_Movement.Move_To(Get_Nearest_Shoreline(transform.position), false);
        }
    }

    protected virtual Vector3 Get_Nearest_Shoreline(Vector3 land_position) {
        // Finds the land node nearest the hovercraft, then the water node nearest that land point,
        // which gives a water spot next to the shore.
        return Get_Nearest_Point(Get_Nearest_Point(land_position, m_Graph_Land), m_Graph_Water);
    }

    protected virtual Vector3 Get_Nearest_Point(Vector3 position, GridGraph graph) {
        NNConstraint constraint = new NNConstraint();
        constraint.graphMask = LayerMask.GetMask(graph.name);
        GraphNode node = graph.GetNearestForce(position, constraint).node;
        if (node != null) {
            return (Vector3) node.position;
        }
        Debug.LogError("Could not find nearest position on " + graph.name);
        return position;
    }

    // ReSharper disable once UnusedMember.Local
    protected virtual void OnReachedDestination() {
        if (m_Unboard_All) {
            Unboard_All_Now();
        }
    }

    /// <summary>
    /// With the door shut only the open animation is triggered; m_Unboard_All stays set so that
    /// On_Door_Opened finishes the unload.
    /// </summary>
    protected virtual void Unboard_All_Now() {
        if (m_Door_Open) {
            m_Unboard_All = false;
            base.Unboard_All(true);
        } else {
            m_Animator.SetTrigger("Door_Open");
        }
    }

    public override bool Unboard_Unit(Identity identity) {
        if (!base.Unboard_Unit(identity)) {
            return false;
        }
        // Frees the unit's seat and restores the pathing and avoidance that boarding turned off.
        m_Transported_Unit_Positions.m_Transported_Unit_Positions.RemoveAll(
            transported_unit_position => transported_unit_position.m_Identity.Get() == identity);
        identity.GetComponent<RVOController>().enabled = true;
        AIPath aiPath = identity.GetComponent<AIPath>();
        aiPath.enabled = true;
        // While m_Transported_Units still holds units, a random exit is used; otherwise the first
        // exit child is used.
        Transform unboard_position = m_Unboard_Positions.GetChild(m_Transported_Units.Count > 0
            ? RandomRange.GetRandomInt(0, m_Unboard_Positions.childCount)
            : 0);
        float distance = Vector2.Distance(transform.position, unboard_position.position);
        Movement movement = identity.GetComponent<Movement>();
        movement.transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
        // The target lies on the line from the hovercraft through the exit, endReachedDistance
        // beyond it, so the unit stops within that distance of the target and ends about at the
        // exit. Example: a distance of 2 and an endReachedDistance of 0.5 give t = 1.25, a point
        // 2.5 from the hovercraft.
        movement.Move_To(Vector2.LerpUnclamped(transform.position, unboard_position.position,
                (distance + aiPath.endReachedDistance) / distance),
            false);
        movement.Subscribe_OnReachedDestination(gameObject);
        return true;
    }

    /// <summary>
    /// Undoes the subscription made in Unboard_Unit and stops the unit's task.
    /// </summary>
    protected virtual void OnReachedDestination_Remote(Identity identity) {
        identity.GetComponent<Movement>().Unsubscribe_OnReachedDestination(gameObject);
        identity.transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
    }

    protected virtual bool Has_Free_Transport_Position() {
        // Capacity equals the number of seat children; for example, four seats with three units
        // aboard leave room for one more.
        return m_Transported_Units.Count < m_Transport_Positions.childCount;
    }

    protected virtual Transform Get_Free_Transport_Position() {
        // Returns the first seat child not named in the seat list, or null when all seats are
        // taken.
        foreach (Transform transport_position in m_Transport_Positions) {
            if (!m_Transported_Unit_Positions.Contains_Transport_Position(transport_position)) {
                return transport_position;
            }
        }
        return null;
    }
}
