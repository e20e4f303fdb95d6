/*
 * While not player-owned, checks about every 0.25 s whether any corner of the sprite collider's
 * bounds lies in discovered fog-of-war area. Only a change of that result acts. It broadcasts
 * On_Fog_Of_War_Change to the parent hierarchy and, on becoming hidden, removes the entity from
 * unit selection.
 */
using UnityEngine;

public class Fog_Of_War_Detected : JsonSerializedMonoBehaviour
{
  protected const float m_Interval = 0.25f;

  [SerializeField]
  [ReadOnly]
  protected bool m_FogOfWarDetected;
  /// <summary>
  /// A random phase from 0 to m_Interval, so entities do not all check on the same physics step.
  /// </summary>
  [SerializeField]
  [ReadOnly]
  protected float m_Offset;

  protected Fog_Of_War_Manager_Logic m_Fog_Of_War_Manager_Logic;
  protected Identity m_Identity;
  protected Ownership m_Ownership;
  protected Collider2D m_Collider2D;

  protected virtual void Awake()
  {
    m_Identity = GetComponent<Identity>();
    m_Ownership = GetComponent<Ownership>();
    m_Collider2D = m_Identity.Get_Sprite_Logic().GetComponent<Collider2D>();

    m_Fog_Of_War_Manager_Logic = SuperMap_Controller.Get(GetComponentInParent<SuperTiled2Unity.SuperMap>())?.Get_Fog_Of_War_Manager_Logic();
  }

  protected override void Start_Serialized()
  {
    base.Start_Serialized();

    m_Offset = RandomRange.GetRandom(0f, m_Interval);
  }

  protected virtual void On_SuperMap_Change()
  {
    m_Fog_Of_War_Manager_Logic = GetComponent<Identity>().Get_SuperMap_Controller().Get_Fog_Of_War_Manager_Logic();
  }

  /// <summary>
  /// Player-owned entities disable this component; the detected flag then keeps its last value.
  /// </summary>
  protected virtual void On_Ownership_Change()
  {
    enabled = !m_Ownership.Is_Controlled_By_Player();
  }

  protected virtual void FixedUpdate()
  {
    // Runs once per interval window; with offset 0.1 and step 0.02, time 0.15 gives (0.25 % 0.25)
    // = 0 and passes, while 0.16 gives 0.01 and passes too, then 0.17 is skipped.
    if (m_IsDeserializing || ((Time.fixedTime + m_Offset) % m_Interval > Time.fixedDeltaTime))
    {
      return;
    }

    Bounds bounds = m_Collider2D.bounds;
    // Only the four bounds corners are tested, not the area between them.
    bool fow_detected = m_Fog_Of_War_Manager_Logic.Is_Discovered(bounds.min) || m_Fog_Of_War_Manager_Logic.Is_Discovered(bounds.max) ||
      m_Fog_Of_War_Manager_Logic.Is_Discovered(new Vector3(bounds.min.x, bounds.max.y)) || m_Fog_Of_War_Manager_Logic.Is_Discovered(new Vector3(bounds.max.x, bounds.min.y));

    if (m_FogOfWarDetected != fow_detected)
    {
      // Set FoW detected.
      m_FogOfWarDetected = fow_detected;

      // Remove entity from selection in case it has slipped away.
      if (!m_FogOfWarDetected)
      {
        // An entity that becomes hidden cannot stay selected.
        m_Identity.Get_SuperMap_Controller().Get_UnitSelection().Remove_From_Selection(m_Identity);
      }

      transform.parent.BroadcastMessage("On_Fog_Of_War_Change", fow_detected, SendMessageOptions.DontRequireReceiver);
    }
  }

  public virtual bool Is_Fog_Of_War_Detected()
  {
    return m_FogOfWarDetected;
  }
}
