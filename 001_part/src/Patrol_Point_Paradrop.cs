using UnityEngine;

/// <summary>
/// Similar to boarding and unboarding, the leader calculates for every unit boarded the landing point. A delegate initiator is used.
/// It is used to drop every Identity that's boarded on that transport plane up-close to that target position. This gives the appearance of a paradrop.
/// </summary>
public class Patrol_Point_Paradrop : Patrol_Point
{
    #region Inspector

    [Tooltip("Units are unboarded with this configuration.")]
    [SerializeField, ReadOnly]
    protected Transporter_Airplane.Parachute_Unboard_Order m_Parachute_Unboard_Order = new Transporter_Airplane.Parachute_Unboard_Order();
    #endregion



    #region Getters, Setters

    protected virtual void Set_Unboarding_Time(float unboarding_time) => m_Parachute_Unboard_Order.m_Unboarding_Time = unboarding_time;


    protected virtual void Set_Landing_Time(float landing_time) => m_Parachute_Unboard_Order.m_Landing_Time = landing_time;


    protected virtual void Set_First_Landing_Point(GameObject position_object)
    {
        if (position_object != null)
        {
            // The landing point is stored as an offset from this patrol point, so it moves with
            // the point; a null object leaves the old offset in place.
            m_Parachute_Unboard_Order.m_Landing_Offset = position_object.transform.position - transform.position;
        }
    }


    protected virtual void Set_Patrol_Point_Landed(GameObject patrol_point_landed) => m_Parachute_Unboard_Order.m_Patrol_Point_Landed.Set(patrol_point_landed != null ? patrol_point_landed.GetComponent<Patrol_Point>() : null);
    #endregion



    #region Action

    public override void Action(Identity identity)
    {
        if (identity != null && identity.TryGetComponent<Transporter_Airplane>(out Transporter_Airplane transporter_Airplane))
        {
            transporter_Airplane.Start_Unboarding(m_Parachute_Unboard_Order);
            Trigger_Action_Start();
        }
    }


    /// <summary>
    /// Reports finished at once; the airplane carries out the unboarding on its own after
    /// Start_Unboarding.
    /// </summary>
    public override bool Is_Finished(Identity identity) => true;
    #endregion



    #region Scene view

    protected override void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // Green line to the first landing point, using the stored offset.
        Gizmos.DrawLine(transform.position, transform.position + m_Parachute_Unboard_Order.m_Landing_Offset);
        base.OnDrawGizmos();
    }
    #endregion
}
