/*
 * Commands a Chinook_Logic unit to fly to the successor, optionally landing there and spawning a
 * flare at the target. Completion is decided by polling its AIPath and flight state. Without a
 * successor, the point finishes at once.
 */
using Pathfinding;
using UnityEngine;

/// <summary>
/// Fly to the successor. Land at the target position when landing is enabled.
/// </summary>
public class Patrol_Point_Fly : Patrol_Point
{
    [Tooltip("If true, the unit will land when having reached the patrol point. Otherwise it will remain in the air.")]
    [SerializeField, ReadOnly]
    protected bool m_Land = false;



    [Tooltip("If true, there will be a flare spawned at the target position.")]
    [SerializeField, ReadOnly]
    protected bool m_Flare;



    #region Action

    public override void Action(Identity identity)
    {
        if (m_Successor.Has() && identity != null && identity.TryGetComponent<Chinook_Logic>(out Chinook_Logic chinook_Logic))
        {
            chinook_Logic.Fly_To(m_Successor.Get(), m_Land, m_Flare);
            Trigger_Action_Start();
        }
    }


    public override bool Is_Finished(Identity identity)
    {
        if (m_Successor.Has())
        {
            // Finishing needs AIPath to report the destination reached as well as the Chinook
            // state checked below. A unit missing either component never finishes here.
            if (identity.TryGetComponent<AIPath>(out AIPath aIPath) && aIPath.reachedDestination && identity.TryGetComponent<Chinook_Logic>(out Chinook_Logic chinook_logic))
            {
                if (m_Land)
                {
                    // A landed unit is expected to have cleared its target. A unit that stays
                    // airborne must still hold the successor as its target and be in the Flying
                    // state.
                    return chinook_logic.Get_Target() == null && chinook_logic.Get_State() == Chinook_Logic.States_Chinook.Landed;
                }
                else
                {
                    return chinook_logic.Get_Target() == m_Successor.Get() && chinook_logic.Get_State() == Chinook_Logic.States_Chinook.Flying;
                }
            }
            return false;
        }
        return true;
    }
    #endregion
}
