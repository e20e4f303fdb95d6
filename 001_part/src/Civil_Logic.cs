/*
 * Civil units wander at random around a stored anchor position, with a countdown deciding when to
 * pick the next spot. A nearby death of a listed entity type puts them into fear for a while. In
 * fear they move farther from the anchor, at higher speed and more often, and they ignore friendly
 * units. When fear runs out, the anchor is moved to where the unit stands. Outside fear, a
 * player-controlled unit in sight makes them follow it if its type is listed, or head for a
 * chinook's transporter.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script processes behavior for civil entities on a map.
/// </summary>
public class Civil_Logic : JsonSerializedMonoBehaviour
{
  /// <summary>
  /// Each wander target is this anchor plus a random offset, so the unit stays within the active
  /// radius of it. It is set in Start_Serialized and again only when fear ends, not after ordinary
  /// moves.
  /// </summary>
  [SerializeField]
  [ReadOnly]
  [Tooltip(@"When civil units idle or move in fear, they will move not farther away than
        the distances (specified below) from this position.")]
  protected Vector3 m_Move_Last_Position;
  /// <summary>
  /// FixedUpdate only counts this down while it is above zero; reaching zero triggers Move, which
  /// starts a new countdown.
  /// </summary>
  [SerializeField]
  [Tooltip(@"This is the number of seconds remaining until the civil unit plays the animation in idle mode.")]
  protected float m_Move_Time_Remaining;
  [SerializeField]
  [Tooltip(@"Civil units will walk around up to this long when they are idle before playing an idle animation.")]
  protected float m_Idle_Move_Time = 7f;
  [SerializeField]
  [Tooltip(@"Civil units will move only this far from their spawn point when idling.")]
  protected float m_Idle_Move_Radius = 0.4f;
  [SerializeField]
  [Tooltip(@"Civil units will have fear triggered in case a unit of one of these types dies within the fear radius.")]
  protected List<Identity.EntityType> m_Fear_UnitTypes = new List<Identity.EntityType>() { Identity.EntityType.Civil, Identity.EntityType.Church, Identity.EntityType.House };
  [SerializeField]
  [Tooltip(@"In case they witness a death of a nearby civilian unit, civilians will
        run around in fear for this many seconds until they forget about it.
        During this time they will not be able to follow friendly units.")]
  protected float m_Fear_Time = 5f;
  /// <summary>
  /// Any value above zero means the unit is in fear; movement radius, speed, timer length and
  /// following all check this.
  /// </summary>
  [SerializeField]
  [Tooltip(@"This stores how many seconds time are remaining until the unit loses its fear state.")]
  protected float m_Fear_Time_Remaining;
  [SerializeField]
  [Tooltip(@"Civil units in fear will run around up to this long before playing the deeply worried fear animation.")]
  protected float m_Fear_Move_Time = 1f;
  [SerializeField]
  [Tooltip(@"Civil units will have fear triggered if another Civil unit dies in this range and
        move this far away from their spawn point at most.")]
  protected float m_Fear_Move_Radius = 0.6f;
  [SerializeField]
  [Tooltip(@"Civil units will move this times faster when having fear.")]
  protected float m_Fear_Move_Speed_Factor = 2f;
  [SerializeField]
  [Tooltip(@"Civil units that are not in fear mode will follow these types of WWA units nearby.")]
  protected List<Identity.EntityType> m_Follow_UnitTypes = new List<Identity.EntityType>() { Identity.EntityType.Commando };

  protected Sprite_Civil m_Sprite_Civil;
  protected Movement m_Movement;
  protected Patrol_Point_Processor m_Patrol_Point_Processor;

  protected virtual void Awake()
  {
    m_Movement = GetComponent<Movement>();
    m_Patrol_Point_Processor = GetComponent<Patrol_Point_Processor>();
    m_Sprite_Civil = transform.parent.GetComponentInChildren<Sprite_Civil>();
  }

  protected override void Start_Serialized()
  {
    base.Start_Serialized();

    m_Move_Last_Position = transform.position;

    Start_Move_Timer();
  }

  /// <summary>
  /// Nothing is counted down while m_IsDeserializing is set.
  /// </summary>
  protected virtual void FixedUpdate()
  {
    if (m_IsDeserializing)
    {
      return;
    }

    if (m_Fear_Time_Remaining > 0f)
    {
      m_Fear_Time_Remaining -= Time.fixedDeltaTime;

      // Stop fear.
      if (m_Fear_Time_Remaining <= 0f)
      {
        // Clamped so later "> 0" checks read no fear; for example 0.01 s left minus a 0.02 s step
        // gives -0.01, stored as 0.
        m_Fear_Time_Remaining = 0f;
        m_Sprite_Civil.On_Fear_Changed(false);

        // Only when not being afraid, return back to the last spawn point.
        m_Move_Last_Position = transform.position;
      }
    }

    // The wander countdown pauses while the sprite reports idle or the unit is following
    // something.
    if (!m_Sprite_Civil.Is_Idle() && !m_Movement.Is_Following() && m_Move_Time_Remaining > 0f)
    {
      m_Move_Time_Remaining -= Time.fixedDeltaTime;

      if (m_Move_Time_Remaining <= 0f)
      {
        Move();
      }
    }
  }

  /// <summary>
  /// Each qualifying death resets fear to the full m_Fear_Time, even if already afraid. Fear is set
  /// before Move so the move already uses the fear radius, speed and shorter timer.
  /// </summary>
  public virtual void On_Nearby_Death(Identity identity)
  {
    if (!m_Fear_UnitTypes.Contains(identity.Get_Unit_Type()))
    {
      return;
    }

    m_Fear_Time_Remaining = m_Fear_Time;

    m_Sprite_Civil.On_Fear_Changed(true);
    Move();
  }

  /// <summary>
  /// The chinook branch is reached only when the unit is already following or the seen type is not
  /// in m_Follow_UnitTypes.
  /// </summary>
  public virtual void On_Seen_Unit(Identity identity)
  {
    // During fear the unit loses its ability to support friendly units with supplies and health.
    if (m_Fear_Time_Remaining > 0f || !identity.GetComponent<Ownership>().Is_Controlled_By_Player())
    {
      return;
    }

    if (!m_Movement.Is_Following() && m_Follow_UnitTypes.Contains(identity.Get_Unit_Type()))
    {
      m_Movement.Move_To_Target(identity.transform);
    }
    else if (identity.Get_Unit_Type() == Identity.EntityType.Chinook)
    {
      m_Movement.Move_To_Transporter(identity.GetComponent<Transporter>());
    }
  }

  /// <summary>
  /// The timer restarts even while patrol points are being processed, so wandering resumes after
  /// them.
  /// </summary>
  protected virtual void Move()
  {
    // Only move in civil behavior when not processing patrol points.
    if (!m_Patrol_Point_Processor.Is_Processing())
    {
      // With default values, a scared unit targets a point up to 0.6 from the anchor at twice max
      // speed; an idle one up to 0.4 at max speed.
      m_Movement.Move_To(m_Move_Last_Position + (Vector3)RandomRange.InsideUnitCircle() * (m_Fear_Time_Remaining > 0f ? m_Fear_Move_Radius : m_Idle_Move_Radius), false);
      m_Movement.Set_Speed(m_Movement.Get_Max_Speed() * (m_Fear_Time_Remaining > 0f ?  m_Fear_Move_Speed_Factor : 1f));
    }

    Start_Move_Timer();
  }

  protected virtual void Start_Move_Timer()
  {
    // A uniform value from 0 up to 1 s in fear or 7 s when idle, with default values.
    m_Move_Time_Remaining = RandomRange.GetRandom(0f, m_Fear_Time_Remaining > 0f ? m_Fear_Move_Time : m_Idle_Move_Time);
  }

  protected virtual void OnDrawGizmos()
  {
    // Outside play mode the anchor is not yet set, so the current position is drawn instead.
    Vector3 position = Application.isPlaying ? m_Move_Last_Position : transform.position;

    // Spawn position.
    Gizmos.color = Color.white;
    Gizmos.DrawWireSphere(position, m_Idle_Move_Radius);

    // Approximate fear spawn position.
    Gizmos.color = Color.red;
    Gizmos.DrawWireSphere(position, m_Fear_Move_Radius);
  }
}
