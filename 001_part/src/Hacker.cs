/*
 * Sends a unit to a target computer and hacks it after a timed wait. Move_To_And_Hack stops other
 * tasks on sibling components, records the target and starts moving. OnReachedDestination then
 * starts the hack timer, and when the timer fires, Hack calls the target's Hack_Computer. Any
 * On_Stop_Task broadcast clears both the target and the timer.
 */
using UnityEngine;

public class Hacker : JsonSerializedMonoBehaviour {
    [SerializeField] protected float m_Hacking_Time = 3f;
    [SerializeField][ReadOnly] protected Serialized_Identity_Reference m_Hack_Target;
    [SerializeField] protected SerializableTimerController.SerializableTimer m_Timer_Hack;

    protected Movement m_Movement;

    protected virtual void Awake() {
        m_Movement = GetComponent<Movement>();
    }
    
    protected override void Init_Timers() {
        base.Init_Timers();
        m_Timer_Hack.Init_Timer(Hack);
    }
    protected override void Stop_Timers_Lifetime() {
        base.Stop_Timers_Lifetime();
        m_Timer_Hack.Stop_Timer();
    }

    public virtual bool Can_Hack(Identity identity_target) {
        // Only computers with an enabled hack trigger qualify; a target without that component
        // returns false.
        if (identity_target.TryGetComponent<Trigger_Event_Computer_Hacked>(out Trigger_Event_Computer_Hacked trigger_Event_Computer_Hacked)) {
            return trigger_Event_Computer_Hacked.enabled;
        }
        return false;
    }

    public virtual void Move_To_And_Hack(Identity identity_target) {
        // This broadcast also reaches this component, so it clears any earlier target before the
        // new one is set.
        transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
        m_Hack_Target.Set(identity_target);
        m_Movement.Move_To(m_Movement.Get_Nearest_Reachable_Position(identity_target.transform.position), false);
    }

    protected virtual void On_Stop_Task() {
        Stop_Hacking();
    }

    protected virtual void OnReachedDestination() {
        // An arrival from an ordinary move, with no stored target, starts nothing.
        if (m_Hack_Target.Has()) {
            if (!m_Timer_Hack.Is_Active()) { // Just for robustness.
                transform.parent.BroadcastMessage("On_Hacking_Started", SendMessageOptions.DontRequireReceiver);
                m_Timer_Hack.Start_Timer(m_Hacking_Time);
            }
        }
    }
    
    protected virtual void Hack() {
        if (m_Hack_Target.Has()) {
            m_Hack_Target.Get().GetComponent<Trigger_Event_Computer_Hacked>().Hack_Computer();
        }
        Stop_Hacking();
    }
    
    protected virtual void Stop_Hacking() {
        m_Hack_Target.Clear();
        m_Timer_Hack.Stop_Timer();
    }
}
