/*
 * Moves the processing unit to the successor, either straight to its transform or to the nearest
 * position its Movement can reach near it. Completion requires the unit's AIDestinationSetter to
 * still target that destination and AIPath to report it reached.
 */
using Pathfinding;
using UnityEngine;

/// <summary>
/// Move to the successor.
/// </summary>
[System.Serializable]
public class Serialized_Patrol_Point_Move_Reference : SerializedComponentReference<Patrol_Point_Move> { }


public class Patrol_Point_Move : Patrol_Point
{
    #region Inspector

    [Tooltip(@"Units shall move precisely to the center of a successor Patrol_Point_Move,
          but units also can't reach the center if the successor is an entity with obstruction.")]
    [SerializeField]
    protected bool m_Nearest_Reachable_Position;
    #endregion



    /// <summary>
    /// Holds the position last computed by Action. It is shared by every unit processing this
    /// point, so each call overwrites it.
    /// </summary>
    [SerializeField, ReadOnly]
    protected Vector3 m_Target_Position;



    #region Action

    public override void Action(Identity identity)
    {
        if (m_Successor.Has() && identity != null && identity.TryGetComponent<Movement>(out Movement movement))
        {
            if (m_Nearest_Reachable_Position)
            {
                // The reachable position is stored so that Is_Finished can compare it with the
                // destination setter's target position; it works a unit's own position out again, as
                // the units that share this point may reach its successor at different positions.
                m_Target_Position = movement.Get_Nearest_Reachable_Position(m_Successor.Get().position);
                movement.Move_To(m_Target_Position, false);
            }
            else
            {
                // Targeting the transform itself lets Is_Finished compare the destination setter's
                // target with the successor by reference.
                movement.Move_To_Target(m_Successor.Get());
            }
            Trigger_Action_Start();
        }
    }


    public override bool Is_Finished(Identity identity)
    {
        if (m_Successor.Has())
        {
            if (identity.TryGetComponent<AIDestinationSetter>(out AIDestinationSetter aIDestinationSetter))
            {
                // In nearest-position mode, the target's position must equal the stored position
                // or this unit's freshly computed one, using Vector3 ==, which tolerates tiny
                // float differences. Otherwise, the target must be the successor transform itself.
                // A unit sent elsewhere leaves the point unfinished.
                if ((m_Nearest_Reachable_Position ? aIDestinationSetter.target != null && (aIDestinationSetter.target.position == m_Target_Position || identity.TryGetComponent<Movement>(out Movement movement) && aIDestinationSetter.target.position == movement.Get_Nearest_Reachable_Position(m_Successor.Get().position)) : aIDestinationSetter.target == m_Successor.Get()) && identity.TryGetComponent<AIPath>(out AIPath aIPath))
                {
                    return aIPath.reachedDestination;
                }
            }
            return false;
        }
        return true;
    }
    #endregion



    #region Getters

    public virtual void Set_Nearest_Reachable_Position(bool use_nearest_reachable_position) => m_Nearest_Reachable_Position = use_nearest_reachable_position;
    #endregion
}
