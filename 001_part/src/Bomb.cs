/*
 * Runs a two-stage fuse. Start_Timer stores the target's Health and the setter, then starts the
 * bomb timer. When that fires, Timer_Bomb spawns the explosion prefabs at the bomb's position and
 * starts the shorter damage timer. When that fires, Timer_Damage zeroes the target's health,
 * credits the setter and removes the bomb. With the defaults, the explosion comes at 3 s and the
 * damage at 3.35 s.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bomb : JsonSerializedMonoBehaviour {
  [SerializeField]
  protected float m_Bomb_Time = 3;
  [SerializeField]
  protected float m_Damage_Time = 0.35f;
  [Tooltip ("Of each given list of prefabs, one prefab will be instantiated at random when the bomb explodes.")]
  [SerializeField]
  protected List<EntitySpawn.Spawn_Prefab> m_Explosion_Prefabs;
  [SerializeField]
  protected SerializableTimerController.SerializableTimer m_Timer_Bomb;
  [SerializeField]
  protected SerializableTimerController.SerializableTimer m_Timer_Damage;
  [Tooltip ("This unit will be damaged if the bomb blows up, unless the unit has died already.")]
  [ReadOnly]
  [SerializeField]
  protected Serialized_Health_Reference m_Target_Health;
  [Tooltip ("This unit will play a sound if it killed the target.")]
  [ReadOnly]
  [SerializeField]
  protected Serialized_Identity_Reference m_BombSetter;

  protected override void Init_Timers () {
    base.Init_Timers ();
    m_Timer_Bomb.Init_Timer (Timer_Bomb);
    m_Timer_Damage.Init_Timer (Timer_Damage);
  }

  protected override void OnDestroy () {
    base.OnDestroy ();
    m_Timer_Bomb.Stop_Timer ();
    m_Timer_Damage.Stop_Timer ();
  }

  public virtual void Start_Timer (Health target_health, Identity bomb_setter) {
    m_BombSetter.Set (bomb_setter);
    m_Target_Health.Set (target_health);
    m_Timer_Bomb.Start_Timer (m_Bomb_Time);
  }

  protected virtual void Timer_Bomb () {
    // GetComponentInParent looks for the SuperMap above the bomb, so the spawn lookup needs the
    // bomb to sit under a SuperMap's hierarchy.
    SuperMap_Controller.Get (GetComponentInParent<SuperTiled2Unity.SuperMap> ()).Get_EntitySpawn ().Spawn_Prefabs (m_Explosion_Prefabs, transform.position, null);
    m_Timer_Damage.Start_Timer (m_Damage_Time);
  }

  protected virtual void Timer_Damage () {
    if (m_Target_Health.Has ()) {
      // Health is set straight to 0 rather than reduced, and the setter is passed along.
      m_Target_Health.Get ().Set_Health (0, m_BombSetter.Get (), false);
    }
    GUID_Manager.Destroy_Serialized (this);
  }
}
