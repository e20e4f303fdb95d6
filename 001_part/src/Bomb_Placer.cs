/*
 * Sends a unit to plant a bomb and then run back. Bomb broadcasts On_Stop_Task to the unit, stores
 * the new target and position, moves there and remembers the starting point. On reaching the
 * destination with a target set, Place_Bomb spawns and arms the bomb and clears the target. It
 * then sends the unit back at 1.5 times its maximum speed, and a timer restores normal speed after
 * m_Run_Time.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bomb_Placer : JsonSerializedMonoBehaviour {
  [Tooltip ("This is the bomb that the unit places.")]
  [SerializeField]
  protected GameObject m_Bomb_Prefab;
  [Tooltip ("This is the unit that the unit is going to bomb.")]
  [ReadOnly]
  [SerializeField]
  protected Serialized_Identity_Reference m_Bomb_Target;
  [Tooltip ("This is the location where the player wants the bomb planted exactly.")]
  [SerializeField]
  protected Vector2 m_Bomb_Target_Position;
  [Tooltip ("This is the number of seconds that the unit will run after having placed the bomb.")]
  [SerializeField]
  protected float m_Run_Time = 3;
  [Tooltip ("Entity types that can be bombed.")]
  [SerializeField]
  protected List<Identity.EntityType> m_Bomb_Target_Types;
  [Tooltip ("For these neutral unit types, the unit will show the bomb cursor.")]
  [SerializeField]
  protected List<Identity.EntityType> m_Neutral_Bomb_Cursor = new List<Identity.EntityType> () { Identity.EntityType.Bridge };
  [SerializeField]
  protected SerializableTimerController.SerializableTimer m_TimerStopRunning;
  [ReadOnly]
  [SerializeField]
  protected Vector3 m_Last_Position;

  protected Movement m_Movement;
  protected Identity m_Identity;

  protected virtual void Awake () {
    m_Movement = GetComponent<Movement> ();
    m_Identity = GetComponent<Identity> ();
  }

  protected override void Init_Timers () {
    base.Init_Timers ();
    m_TimerStopRunning.Init_Timer (Stop_Run);
  }

  protected override void Stop_Timers_Lifetime () {
    base.Stop_Timers_Lifetime ();
    m_TimerStopRunning.Stop_Timer ();
  }

  protected virtual void OnReachedDestination () {
    if (m_Bomb_Target.Has ()) {
      // Place_Bomb clears the target, so arriving back at the start point does not plant a second
      // bomb.
      Place_Bomb ();
    }
  }

  public virtual bool Use_Bomb_Cursor (Identity identity) {
    // Returns false when the unit has no Ownership. Neutral units count only if their type is
    // listed, which by default means Bridge.
    return (identity.TryGetComponent (out Ownership ownership) && (ownership.Is_Controlled_By_Opponent () || (ownership.Is_Controlled_By_Neutral () && m_Neutral_Bomb_Cursor.Contains (identity.Get_Unit_Type ()))));
  }

  public virtual bool Can_Bomb (Identity identity) {
    return m_Bomb_Target_Types.Contains (identity.Get_Unit_Type ());
  }

  protected virtual void Place_Bomb () {
    GUID_Manager.Instantiate_Serialized (m_Bomb_Prefab, m_Bomb_Target_Position, Quaternion.identity, m_Identity.Get_SuperMap_Controller ().Get_EntitySpawn ().transform).GetComponent<Bomb> ().Start_Timer (m_Bomb_Target.Get ().GetComponent<Health> (), m_Identity);
    m_Bomb_Target.Clear ();
    m_Bomb_Target_Position = default;
    m_Movement.Move_To (m_Last_Position, false);
    // With a maximum speed of 0.2, the unit runs back at 0.3 until Stop_Run resets the speed after
    // m_Run_Time, 3 s by default.
    m_Movement.Set_Speed (m_Movement.Get_Max_Speed () * 1.5f);
    m_TimerStopRunning.Start_Timer (m_Run_Time);
  }

  public virtual void Bomb (Identity identity_target, Vector2 target_position) {
    // The broadcast runs before the new target is stored, because this component's own
    // On_Stop_Task would otherwise wipe it.
    transform.parent.BroadcastMessage ("On_Stop_Task", SendMessageOptions.DontRequireReceiver);

    m_Bomb_Target.Set (identity_target);
    m_Bomb_Target_Position = target_position;
    m_Movement.Move_To (m_Bomb_Target_Position, false);
    m_Last_Position = transform.position;
  }

  protected virtual void On_Stop_Task () {
    m_Bomb_Target.Clear ();
    m_Bomb_Target_Position = default;
  }

  protected virtual void Stop_Run () {
    m_Movement.Reset_Speed ();
  }
}
