/*
 * Trigger event that runs its action through a serialized timer once startup has begun.
 */
using UnityEngine;

public class Trigger_Event_GameStart : Trigger_Event
{
    [SerializeField, ReadOnly] protected SerializableTimerController.SerializableTimer m_Timer;

    //--------------------------------------------------------------------------------

    protected override void Start_Serialized()
    {
        base.Start_Serialized();

        // An epsilon delay makes the timer fire almost at once, through the timer instead of
        // directly.
        m_Timer.Start_Timer(Mathf.Epsilon);
    }

    protected override void Init_Timers()
    {
        base.Init_Timers();

        // Action is handed to the timer here as the callback it runs when it fires.
        m_Timer.Init_Timer(Action);
    }
}
