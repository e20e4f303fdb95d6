/*
 * Sends the processing unit's Attack component after one stored target Identity. The point counts
 * as finished once that target is gone or no longer a viable target for that Attack.
 */
using UnityEngine;


public class Patrol_Point_Attack : Patrol_Point
{
    [SerializeField, ReadOnly]
    protected Serialized_Identity_Reference m_Attack_Target;


    public virtual void Set_Attack_Target(GameObject attack_target)
    {
        m_Attack_Target.Set(attack_target != null ? attack_target.GetComponentInChildren<Identity>() : null);
    }

    

    #region Action

    public override void Action(Identity identity)
    {
        // While the unit's Attack reports that it is stopping its attack, nothing is issued, not
        // even the start trigger.
        if (m_Attack_Target.Has() && identity != null && identity.TryGetComponent<Attack>(out Attack attack) && !attack.Is_Stopping_Attack())
        {
            attack.Attack_Unit(m_Attack_Target.Get());
            Trigger_Action_Start();
        }
    }


    public override bool Is_Finished(Identity identity)
    {
        // With no target set, or a unit lacking an Attack component, the processor moves on to the
        // successor right away.
        return !m_Attack_Target.Has() || !identity.TryGetComponent<Attack>(out Attack attack) || !attack.Can_Be_Viable_Target(m_Attack_Target.Get());
    }
    #endregion



    #region Scene view

    protected override void OnDrawGizmos()
    {
        if (m_Attack_Target.Has())
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, m_Attack_Target.Get().transform.position);
        }
        base.OnDrawGizmos();
    }
    #endregion
}
