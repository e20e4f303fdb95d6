/*
 * Points each listed unit's Patrol_Point_Processor at one patrol point and has it process that
 * point immediately. Gizmos link the trigger to the point in green and to the units in blue.
 */
using UnityEngine;

/// <summary>
/// This can be used to specify which patrol point the given units should go to.
/// </summary>
public class Trigger_Action_Set_Patrol : Trigger_Action
{
    [Tooltip("These units will have their patrol point updated.")]
    [SerializeField, ReadOnly]
    protected Serialized_GameObject_List m_Patrols;

    [Tooltip("The specified units will move to this patrol point, or stop patroling if null is assigned.")]
    [SerializeField, ReadOnly]
    protected Serialized_Patrol_Point_Reference m_Patrol_Point = null;

    //--------------------------------------------------------------------------------------------
    
    public override void Action(GameObject caller)
    {
        foreach (SerializedGameObject patrol in m_Patrols)
        {
            // The processor may sit in a child. Null entries and units without a processor are
            // skipped.
            Patrol_Point_Processor patrol_move = patrol != null ? patrol.GetComponentInChildren<Patrol_Point_Processor>() : null;
            if (patrol_move != null)
            {
                // Get() may return null if no point is assigned, and that null is passed on as is.
                // The processor is then told to act on the new point right away.
                patrol_move.Set_Patrol_Point(m_Patrol_Point.Get());
                patrol_move.Process_Patrol_Point();
            }
        }
    }

    /// <summary>
    /// Sets the target from a GameObject. A null object, or one without a Patrol_Point, clears the
    /// target.
    /// </summary>
    public virtual void Set_Patrol_Point(GameObject patrol_point_object)
    {
        m_Patrol_Point.Set(patrol_point_object != null ? patrol_point_object.GetComponent<Patrol_Point>() : null);
    }

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();

        if (m_Patrol_Point.Has())
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, m_Patrol_Point.Get().transform.position);
        }
        foreach (SerializedGameObject patrol in m_Patrols)
        {
            if (patrol != null)
            {
                Gizmos.color = Color.blue;
                Gizmos.DrawLine(transform.position, patrol.transform.position);
            }
        }
    }
}
