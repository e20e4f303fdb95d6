/*
 * Grenadier ranged attack that delays the bullet: each performed attack starts a throw timer whose
 * callback fires the bullet, and stopping the task cancels a pending throw.
 */
using UnityEngine;

public class Attack_Grenadier : Attack_Range
{
    [SerializeField] protected float m_Throw_Time = 0.25f;

    [SerializeField, ReadOnly] protected SerializableTimerController.SerializableTimer m_Timer_Throw;

    protected override void Init_Timers()
    {
        base.Init_Timers();
        m_Timer_Throw.Init_Timer(Fire_Bullet);
    }

    protected override void Stop_Timers_Lifetime()
    {
        base.Stop_Timers_Lifetime();
        m_Timer_Throw.Stop_Timer();
    }

    protected override void On_Attack_Perform()
    {
        // The bullet leaves m_Throw_Time seconds after the attack is performed.
        m_Timer_Throw.Start_Timer(m_Throw_Time);
    }

    protected override void On_Stop_Task()
    {
        m_Timer_Throw.Stop_Timer();
        base.On_Stop_Task();
    }
}
