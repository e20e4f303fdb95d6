/*
 * Moves a unit from where it was unboarded to a landing point over a set time, keeping a shadow at
 * the landing point that shrinks as the unit falls. Start_Parachuting records the path and enables
 * the component, FixedUpdate advances the fall and broadcasts its end, and
 * On_Landing_Animation_Finished hands the stored patrol point to the Patrol_Point_Processor.
 */
using UnityEngine;

public class Parachute : JsonSerializedMonoBehaviour
{
    // Serialized Fields

    [Tooltip("This is the time in seconds that the unit needs to reach the ground.")]
    [SerializeField, ReadOnly]
    protected float m_Landing_Time = 3.0f;
    [Tooltip("This is the position where the unit was unboarded.")]
    [SerializeField, ReadOnly]
    protected Vector3 m_Unboard_Position;
    [Tooltip("This is the position where the unit has reached the ground.")]
    [SerializeField, ReadOnly]
    protected Vector3 m_Land_Position;
    [Tooltip("This patrol point will be processed by the unit once it landed.")]
    [SerializeField, ReadOnly]
    protected Serialized_Patrol_Point_Reference m_Patrol_Point_Landed;

    [SerializeField, ReadOnly]
    protected bool m_Is_Parachuting;
    [SerializeField, ReadOnly]
    protected float m_Time_Passed;

    // Non Serialized Fields

    protected Patrol_Point_Processor m_Patrol_Point_Processor;
    protected Transform m_Shadow_Transform;

    // Messages

    protected virtual void Awake()
    {
        m_Patrol_Point_Processor = GetComponent<Patrol_Point_Processor>();
        m_Shadow_Transform = transform.parent.GetComponentInChildren<Sprite_Parachute>().Get_Shadow_Transform();
    }

    // Virtuals

    public virtual void Start_Parachuting(Vector3 landing_offset, float landing_time, Patrol_Point patrol_point_landed)
    {
        m_Is_Parachuting = true;
        // The fall is timed anew for every drop, so a unit dropped a second time falls again.
        m_Time_Passed = 0f;

        m_Unboard_Position = transform.position;
        // The offset is relative, so an offset of (0, -2, 0) from (5, 4, 0) lands at (5, 2, 0).
        m_Land_Position = m_Unboard_Position + landing_offset;
        m_Landing_Time = landing_time;

        m_Patrol_Point_Landed.Set(patrol_point_landed);

        transform.parent.BroadcastMessage("On_Start_Landing", SendMessageOptions.DontRequireReceiver);
        // Enabling the component lets FixedUpdate run the fall, and FixedUpdate disables it again
        // when the time is up.
        enabled = true;
    }

    protected virtual void FixedUpdate()
    {
        if (m_IsDeserializing)
        {
            return;
        }

        // With a landing time of 3 and a fixed step of 0.02, the fall takes 150 steps. At 1.5
        // seconds the factor is 0.5, so the unit is halfway and the shadow scale is 0.75. A
        // landing time of 0 goes straight to the end with no division.
        if (m_Time_Passed < m_Landing_Time)
        {
            m_Time_Passed += Time.fixedDeltaTime;

            float lerpFactor = m_Time_Passed / m_Landing_Time;
            // Lerp clamps the factor at 1, so a last step that overshoots the time still ends on
            // the landing point.
            transform.position = Vector3.Lerp(m_Unboard_Position, m_Land_Position, lerpFactor);
            m_Shadow_Transform.position = m_Land_Position;
            m_Shadow_Transform.localScale = Vector3.one * (1 - lerpFactor / 2);
        }
        else
        {
            transform.parent.BroadcastMessage("On_Stop_Parachute", SendMessageOptions.DontRequireReceiver);
            enabled = false;
        }
    }

    // On Message

    public virtual void On_Landing_Animation_Finished()
    {
        transform.parent.BroadcastMessage("On_Stop_Landing", SendMessageOptions.DontRequireReceiver);
        // The flag stays true from the start of the fall until the landing animation ends, not
        // only while falling.
        m_Is_Parachuting = false;

        m_Patrol_Point_Processor.Set_Patrol_Point(m_Patrol_Point_Landed.Get());
        m_Patrol_Point_Processor.Process_Patrol_Point();
    }

    // Getters

    public virtual bool Is_Parachuting()
    {
        return m_Is_Parachuting;
    }
}
