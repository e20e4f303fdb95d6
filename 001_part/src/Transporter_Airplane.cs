/*
 * Carries up to m_Transport_Size units (20 by default) hidden inside the airplane and drops them
 * one at a time by parachute. Boarding stops the unit's tasks and deactivates its root object.
 * Start_Unboarding stores the drop order and releases the first unit at once, then m_Timer
 * re-fires Unboard_Next_Unit every m_Unboarding_Time seconds while units remain. Each released
 * unit reappears at the airplane's position and, if it has a Parachute, heads for the order's
 * landing offset and patrol point.
 */
using System;
using UnityEngine;

public class Transporter_Airplane : Transporter {
    [Tooltip("This is the maximum amount of units that can board this transporter.")]
    [SerializeField]
    protected int m_Transport_Size = 20;
    [SerializeField]
    [Tooltip("Units are unboarded with this configuration.")]
    protected Parachute_Unboard_Order m_Parachute_Unboard_Order;
    [SerializeField]
    protected SerializableTimerController.SerializableTimer m_Timer;

    [Serializable]
    public class Parachute_Unboard_Order: IGUIDSerializationCallbackReceiver {
        public float m_Unboarding_Time;
        public float m_Landing_Time;
        public Vector3 m_Landing_Offset;
        public Serialized_Patrol_Point_Reference m_Patrol_Point_Landed;

        public virtual void Deserialize_GameObject_References() {
            m_Patrol_Point_Landed.Deserialize_GameObject_References();
        }
    }

    protected override void Init_Timers() {
        base.Init_Timers();
        m_Timer.Init_Timer(Unboard_Next_Unit);
    }

    protected override void Stop_Timers_Lifetime() {
        base.Stop_Timers_Lifetime();
        m_Timer.Stop_Timer();
    }

    public override bool Can_Board(Identity identity) {
        // Capacity is checked before the base rules; for example, with 20 units aboard and a size
        // of 20, boarding is refused.
        return m_Transported_Units.Count < m_Transport_Size && base.Can_Board(identity);
    }

    public override bool Board_Unit(Identity identity) {
        if (!base.Board_Unit(identity)) {
            return false;
        }
        identity.transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
        identity.transform.parent.gameObject.SetActive(false);
        return true;
    }

    public virtual void Start_Unboarding(Parachute_Unboard_Order parachute_unboard_order) {
        m_Parachute_Unboard_Order = parachute_unboard_order;
        Unboard_Next_Unit();
    }

    protected virtual void Unboard_Next_Unit() {
        if (m_Transported_Units.Count == 0) {
            return;
        }
        // A passenger destroyed aboard can't be dropped; its entry is taken off so the next one is.
        if (!Unboard_Unit(m_Transported_Units[0])) {
            m_Transported_Units.RemoveAt(0);
        }
        if (m_Transported_Units.Count > 0) {
            m_Timer.Start_Timer(m_Parachute_Unboard_Order.m_Unboarding_Time);
        }
    }

    public override bool Unboard_Unit(Identity identity) {
        if (!base.Unboard_Unit(identity)) {
            return false;
        }
        // The position is set while the unit is still inactive, so it becomes active already at
        // the airplane.
        identity.transform.position = transform.position;
        identity.transform.parent.gameObject.SetActive(true);
        identity.transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
        Parachute parachute;
        if (m_Parachute_Unboard_Order != null && identity.TryGetComponent(out parachute)) {
            parachute.Start_Parachuting(
                m_Parachute_Unboard_Order.m_Landing_Offset, m_Parachute_Unboard_Order.m_Landing_Time,
                m_Parachute_Unboard_Order.m_Patrol_Point_Landed.Get());
        }
        return true;
    }
}
