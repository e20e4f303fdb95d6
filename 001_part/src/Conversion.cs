using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Takes care of converting units with VIP flags.
/// This is the active version of the conversion logic, the passive one happens in the Sprite_Civil script.
/// </summary>
public class Conversion : JsonSerializedMonoBehaviour
{
  [SerializeField]
  [ReadOnly]
  protected Serialized_Ownership_Reference m_Conversion_Target;
  [SerializeField]
  protected float m_Conversion_Time = 3f;
  [SerializeField]
  protected SerializableTimerController.SerializableTimer m_Timer_Conversion;
  [Tooltip("Entity types that can be converted.")]
  [SerializeField]
  protected List<Identity.EntityType> m_Conversion_Target_Types;

  protected Health m_Health;
  protected Movement m_Movement;
  protected Ownership m_Ownership;

  protected virtual void Awake()
  {
    m_Health = GetComponent<Health>();
    m_Movement = GetComponent<Movement>();
    m_Ownership = GetComponent<Ownership>();
  }

  protected override void Init_Timers()
  {
    base.Init_Timers();

    m_Timer_Conversion.Init_Timer(Convert);
  }

  protected override void Stop_Timers_Lifetime()
  {
    base.Stop_Timers_Lifetime();

    m_Timer_Conversion.Stop_Timer();
  }

  /// <summary>
  /// This checks whether the target can be convert.
  /// It doesn't work the other way round: Using conversion on a unit does not mean that
  /// the unit can also be converted.
  /// </summary>
  public virtual bool Can_Convert(Identity identity_target)
  {
    Ownership ownership_target;

    // Conversion needs a listed target type, an Ownership component on the target, and a different
    // controller than this unit's.
    return m_Conversion_Target_Types.Contains(identity_target.Get_Unit_Type()) &&
      identity_target.TryGetComponent(out ownership_target) &&
      ownership_target.Get_Controller() != m_Ownership.Get_Controller();
  }

  public virtual void Move_To_And_Convert(Identity identity_target)
  {
    // After issuing this task, stop all tasks running.
    // Stop other tasks like attacking, building or repairing.

    // Stop current engineer tasks and move to target.
    transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);

    // Move to sprite and convert it.
    m_Conversion_Target.Set(identity_target.GetComponent<Ownership>());
    m_Movement.Move_To(m_Movement.Get_Nearest_Reachable_Position(identity_target.transform.position), false);
  }

  protected virtual void On_Stop_Task()
  {
    Stop_Conversion();
  }

  protected virtual void OnReachedDestination()
  {
    // The timer runs only once per arrival, so reaching the destination again does not restart the
    // countdown.
    if (Has_Conversion_Target() && !m_Timer_Conversion.Is_Active())
    {
      transform.parent.BroadcastMessage("On_Conversion_Started", SendMessageOptions.DontRequireReceiver);

      m_Timer_Conversion.Start_Timer(m_Conversion_Time);
    }
  }

  protected virtual void Convert()
  {
    // The target is checked again when the timer fires, because it may have changed owner during
    // the wait.
    if (Has_Conversion_Target())
    {
      m_Conversion_Target.Get().Change_Owner(m_Ownership.Get_Controller());
      // The converting unit dies on success; the last argument is forwarded to Set_Health as
      // given.
      m_Health.Set_Health(0f, null, true);
    }

    Stop_Conversion();
  }

  protected virtual void Stop_Conversion()
  {
    m_Conversion_Target.Clear();

    m_Timer_Conversion.Stop_Timer();
  }

  protected virtual bool Has_Conversion_Target()
  {
    // A target that already belongs to this controller counts as no target, which ends the
    // conversion on its own.
    return m_Conversion_Target.Has() && m_Conversion_Target.Get().Get_Controller() != m_Ownership.Get_Controller();
  }
}
