using System;
using UnityEngine;

/// <summary>
/// Picks random points to walk to while the unit is idle, limited to m_Roaming_Area when one is
/// set. Can_Roam tells whether the unit is idle, and On_Roaming_Start lets subclasses react to each
/// new walk.
/// </summary>
public abstract class Base_Roaming : JsonSerializedMonoBehaviour {
  [Tooltip ("Least number of seconds to stand still before roaming.")]
  [SerializeField]
  protected float m_Roaming_Time_Min = 2;
  [Tooltip ("Greatest number of seconds to stand still before roaming.")]
  [SerializeField]
  protected float m_Roaming_Time_Max = 4;
  [Tooltip ("How far away the next random roaming point will be located from the units current position at most.")]
  [SerializeField]
  protected float m_Roaming_Radius = 5;
  [Tooltip ("The movement is restricted to points inside this collider.")]
  [SerializeField] [ReadOnly]
  protected Serialized_Collider2D_Reference m_Roaming_Area;
  [SerializeField] [ReadOnly]
  protected bool m_Is_Roaming;

  protected Attack m_Attack;
  protected Movement m_Movement;
  protected Patrol_Point_Processor m_Patrol_Point_Processor;

  protected abstract void On_Roaming_Start ();

  protected virtual void Awake () {
    m_Attack = GetComponent<Attack> ();
    m_Movement = GetComponent<Movement> ();
    m_Patrol_Point_Processor = GetComponent<Patrol_Point_Processor> ();
  }

  protected virtual void Set_Roaming_Area (GameObject collider_object) {
    if (!collider_object.TryGetComponent (out Collider2D collider)) {
      throw new ArgumentException (GetType ().Name + " has something attached that is not a collider!");
    }
    // The area's object needs a GUID so the collider reference can be written to a save and
    // restored.
    if (collider.GetComponent<SerializedGameObject> () == null) {
      collider.gameObject.AddComponent<SerializedGameObject> ().Assign_GUID ();
    }
    m_Roaming_Area.Set (collider);
  }

  protected virtual bool Can_Roam () {
    // Roam only when the path is finished, no enabled attack has a target, and no patrol is being
    // processed.
    return (m_Movement.reachedEndOfPath () &&
    (m_Attack == null || !m_Attack.enabled || !m_Attack.Has_Attack_Target ()) && !m_Patrol_Point_Processor.Is_Processing ());
  }

  protected virtual void Roam () {
    // Try a few times to find a hit that is inside the roaming area
    for (int i = 0; i < 10; i++) {
      if (Roam_To (transform.position + ((Vector3) RandomRange.InsideUnitCircle () * m_Roaming_Radius))) {
        return;
      }
    }
    // If no point near the unit lies inside the roaming area, pick a few random points within the bounds of the roaming area
    Bounds roaming_area_bounds = m_Roaming_Area.Get ().bounds;
    // Bounds cover the whole box, so Roam_To still rejects points outside a non-rectangular
    // collider. After 20 failed tries the unit stays put.
    for (int i = 0; i < 10; i++) {
      if (Roam_To (new Vector3 (RandomRange.GetRandom (roaming_area_bounds.min.x, roaming_area_bounds.max.x), RandomRange.GetRandom (roaming_area_bounds.min.y, roaming_area_bounds.max.y), 0))) {
        break;
      }
    }
  }

  protected virtual bool Roam_To (Vector3 point) {
    if (m_Roaming_Area.Has () && !m_Roaming_Area.Get ().OverlapPoint (point)) {
      return false;
    }
    // Ask the unit to stop what it is doing, if the unit was performing a task
    // This also stops this roaming AI from running until the unit stops roaming
    transform.parent.BroadcastMessage ("On_Stop_Task", SendMessageOptions.DontRequireReceiver);

    // Set after the broadcast, because this component's own On_Stop_Task receives it too and would
    // clear the flag.
    m_Is_Roaming = true;
    m_Movement.Move_To (point, false);
    On_Roaming_Start ();
    return true;
  }

  public virtual bool Is_Roaming () {
    return m_Is_Roaming;
  }

  protected virtual void On_Stop_Task () {
    m_Is_Roaming = false;
  }
}
