using UnityEngine;

/// <summary>
/// This event happens when its time has passed after its timer was started, for example by a
/// Trigger_Action_StartTime on the same object.
/// </summary>
public class Trigger_Event_Time : Trigger_Event
{
    [Tooltip("The trigger action is performed this many seconds after the timer was started.")]
    [SerializeField]
    protected float m_Time = 60f;

    [SerializeField, ReadOnly] protected SerializableTimerController.SerializableTimer m_Timer;

    //--------------------------------------------------------------------------------------------

    public virtual void Start_Timer()
    {
        m_Timer.Start_Timer(m_Time);
    }

    //--------------------------------------------------------------------------------------------

    protected override void Init_Timers()
    {
        base.Init_Timers();

        m_Timer.Init_Timer(Action);
    }

    //--------------------------------------------------------------------------------------------

    protected override void Stop_Timers_Lifetime()
    {
        base.Stop_Timers_Lifetime();

        m_Timer.Stop_Timer();
    }
}
