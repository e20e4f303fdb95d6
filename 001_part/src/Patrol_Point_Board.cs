/*
 * Has the processing unit board a set Transporter, either instantly or by moving there through its
 * Movement. It finishes once that transporter reports it carries the unit.
 */
using UnityEngine;


public class Patrol_Point_Board : Patrol_Point
{
    [Tooltip("The unit processing this patrol point will board this transporter.")]
    [SerializeField, ReadOnly]
    protected Serialized_Transporter_Reference m_Transporter;


    [Tooltip("If true, the unit will instantly board the given transporter")]
    [SerializeField, ReadOnly]
    protected bool m_Teleport;


    #region Action

    public override void Action(Identity identity)
    {
        // A unit without a Movement component is skipped even in teleport mode, although the
        // teleport branch does not use Movement.
        if (!m_Transporter.Has() || identity == null || !identity.TryGetComponent<Movement>(out Movement movement)) return;

        if (m_Teleport)
        {
            m_Transporter.Get().Board_Unit(identity);
        }
        else
        {
            movement.Move_To_Transporter(m_Transporter.Get());
        }
        Trigger_Action_Start();
    }
    /// <summary>
    /// With no transporter assigned, the point finishes at once so the processor can go on to the
    /// successor.
    /// </summary>
    public override bool Is_Finished(Identity identity) => !m_Transporter.Has() || m_Transporter.Get().Boards_Unit(identity);
    #endregion



    #region Getters, Setters

    /// <summary>
    /// Looks the Transporter up in the given object and its children. The public overload below
    /// takes the component directly.
    /// </summary>
    protected virtual void Set_Transporter(GameObject transporter)
    {
        m_Transporter.Set(transporter != null ? transporter.GetComponentInChildren<Transporter>() : null);
    }


    public virtual Transporter Get_Transporter() => m_Transporter.Get();


    public virtual void Set_Transporter(Transporter transporter) => m_Transporter.Set(transporter);
    #endregion



    #region Scene view

    protected override void OnDrawGizmos()
    {
        if (m_Transporter.Has())
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, m_Transporter.Get().transform.position);
        }
        base.OnDrawGizmos();
    }
    #endregion
}
