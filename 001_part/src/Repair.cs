/*
 * Lets a unit walk to a damaged unit with the same controller and, after a timed repair, restore
 * it to full health at the cost of its own life. Move_To_And_Repair stores the target and starts
 * the move. OnReachedDestination starts the repair timer, and the timer's callback heals the
 * target, sets this unit's health to zero and clears the target. Any On_Stop_Task broadcast
 * cancels a pending repair.
 */
using System.Collections.Generic;
using UnityEngine;

public class Repair : JsonSerializedMonoBehaviour
{
    [SerializeField]
    protected float m_Repair_Time = 3.0f;

    [Tooltip("Entity types that can be repaired.")]
    [SerializeField]
    protected List<Identity.EntityType> m_Repair_Target_Types;
    [SerializeField, ReadOnly]
    protected Serialized_Health_Reference m_Repair_Target;
    /// <summary>
    /// The target's Ownership is kept so its controller can be checked again on arrival and when
    /// the timer ends.
    /// </summary>
    [SerializeField, ReadOnly]
    protected Serialized_Ownership_Reference m_Repair_Target_Owner;
    [SerializeField, ReadOnly]
    protected SerializableTimerController.SerializableTimer m_Timer_Repair;

    // Non Serialized Fields

    protected Health m_Health;
    protected Movement m_Movement;
    protected Ownership m_Ownership;

    // Messages

    protected virtual void Awake()
    {
        m_Health = GetComponent<Health>();
        m_Movement = GetComponent<Movement>();
        m_Ownership = GetComponent<Ownership>();
    }

    protected override void Init_Timers()
    {
        base.Init_Timers();

        // When the repair time has passed, the timer calls Repair_Target.
        m_Timer_Repair.Init_Timer(Repair_Target);
    }

    protected override void Stop_Timers_Lifetime()
    {
        base.Stop_Timers_Lifetime();

        m_Timer_Repair.Stop_Timer();
    }

    // Virtuals

    /// <summary>
    /// Determines whether this unit can repair a given target.
    /// The target entity and this entity must have the same controller,
    /// the target must be of a repairable type and it must be damaged.
    /// </summary>
    /// <returns><c>true</c>, if this unit can repair the target unit, <c>false</c> otherwise.</returns>
    /// <param name="identity_target">The target unit to repair.</param>
    public virtual bool Can_Repair(Identity identity_target)
    {
        return identity_target != null &&
            m_Repair_Target_Types.Contains(identity_target.Get_Unit_Type()) &&
            identity_target.TryGetComponent<Ownership>(out Ownership ownershipTarget) &&
            ownershipTarget.Get_Controller() == m_Ownership.Get_Controller() &&
            identity_target.TryGetComponent<Health>(out Health healthTarget) &&
            healthTarget.Get_Health() < healthTarget.Get_Max_Health();
    }

    public virtual void Move_To_And_Repair(Identity identity_target)
    {
        // Stop Current Task
        transform.parent.BroadcastMessage(nameof(In_Control.On_Stop_Task), SendMessageOptions.DontRequireReceiver);

        // The broadcast above reaches this component's On_Stop_Task and clears the target. The
        // target must therefore be set after it, or it would be cleared at once.
        m_Repair_Target.Set(identity_target.GetComponent<Health>());
        m_Repair_Target_Owner.Set(identity_target.GetComponent<Ownership>());

        // The unit moves to the nearest reachable position to the target rather than to the
        // target's own position.
        m_Movement.Move_To(m_Movement.Get_Nearest_Reachable_Position(identity_target.transform.position), false);
    }

    // Receive Messages

    protected virtual void On_Stop_Task()
    {
        Stop_Repair();
    }

    protected virtual void OnReachedDestination()
    {
        if (Has_Repair_Target())
        {
            // An active timer means a repair is already under way, so arriving again does not
            // restart it.
            if (!m_Timer_Repair.Is_Active())
            {
                // Repair Animation
                transform.parent.BroadcastMessage("On_Repair_Started", SendMessageOptions.DontRequireReceiver);

                m_Timer_Repair.Start_Timer(m_Repair_Time);
            }
        }
    }

    protected virtual void Repair_Target()
    {
        // Repair
        if (Has_Repair_Target())
        {
            // The target is checked again here. A target that was healed or changed controller
            // during the wait is not repaired, and this unit survives.
            m_Repair_Target.Get().Set_Health(m_Repair_Target.Get().Get_Max_Health(), null, false);

            // Damage Self
            m_Health.Set_Health(0.0f, null, true);
        }

        // Clears the target and stops the timer whether or not the repair took place.
        Stop_Repair();
    }

    protected virtual void Stop_Repair()
    {
        m_Repair_Target.Clear();
        m_Repair_Target_Owner.Clear();
        m_Timer_Repair.Stop_Timer();
    }

    protected virtual bool Has_Repair_Target()
    {
        // A target at full health, or one now under a different controller, no longer counts. The
        // owner reference is read without a check because Move_To_And_Repair always sets it
        // together with the health reference.
        return m_Repair_Target.Has() &&
            m_Repair_Target.Get().Get_Health() < m_Repair_Target.Get().Get_Max_Health() &&
            m_Repair_Target_Owner.Get().Get_Controller() == m_Ownership.Get_Controller();
    }
}
