/*
 * Attack that takes control of a target instead of damaging it. Only units with a
 * Mind_Control_Receiver qualify, and the check compares the target's owner with this unit's
 * controller. Performing the attack starts control on the receiver. Changing ownership, dying or
 * stopping the task releases it and clears the attack gap.
 */
using UnityEngine;

public class Attack_Mind_Control : Attack
{
    protected override void Start()
    {
        // An infinite attack rate keeps the next-attack timer running, so only one attack happens
        // until Stop_Mind_Control stops that timer.
        m_Attack_Rate = Mathf.Infinity;
        base.Start();
    }

    public override bool Can_Attack_Type(Identity identity)
    {
        return identity.GetComponent<Mind_Control_Receiver>() != null && base.Can_Attack_Type(identity);
    }

    protected override bool Can_Attack_Owner(Ownership ownership)
    {
        return ownership.Get_Owner() != m_Ownership.Get_Controller() || ownership.Is_Controlled_By_Neutral();
    }

    protected virtual void On_Attack_Perform()
    {
        if (m_Attack_Target.Get().TryGetComponent(out Mind_Control_Receiver mind_control_receiver))
        {
            Start_Mind_Control(mind_control_receiver);
        }
    }

    protected override void On_Ownership_Change()
    {
        Stop_Mind_Control();
        base.On_Ownership_Change();
    }

    protected override void On_Death(bool silent)
    {
        base.On_Death(silent);
        Stop_Mind_Control();
    }

    protected override void On_Stop_Task()
    {
        // Runs before the base clears the target, because Stop_Mind_Control reads m_Attack_Target
        // to release the receiver.
        Stop_Mind_Control();
        base.On_Stop_Task();
    }

    protected virtual void Start_Mind_Control(Mind_Control_Receiver mind_control_receiver)
    {
        mind_control_receiver.Start_Mind_Control(m_Identity);
        transform.parent.BroadcastMessage("On_Start_Mind_Control", SendMessageOptions.DontRequireReceiver);
    }

    protected virtual void Stop_Mind_Control()
    {
        m_Timer_NextAttack.Stop_Timer();
        if (m_Attack_Target.Has() && m_Attack_Target.Get().TryGetComponent(out Mind_Control_Receiver mind_control_receiver))
        {
            mind_control_receiver.Stop_Mind_Control();
        }
        transform.parent.BroadcastMessage("On_Stop_Mind_Control", SendMessageOptions.DontRequireReceiver);
    }
}
