/*
 * Makes a unit that is not player controlled and has no attack target notice nearby corpses and
 * wander around them for a while. A repeating search timer runs Search_For_Corpses. That method
 * picks the first corpse on the owner's corpse layer that is on the same map and inside the child
 * Enemy_Detector colliders, then starts a total-time timer and a per-point walk timer. Each walk
 * tick sends Movement to a random point on a ring around the corpse. When the total timer fires,
 * or the unit gains a player controller or an attack target, Stop_Move cancels the walk timers and
 * hands back to the patrol processor if one exists.
 */
using UnityEngine;

public class Corpse_Detector : JsonSerializedMonoBehaviour
{
    [SerializeField] protected bool m_Corpse_Detector_Enabled = true;
    [SerializeField] protected float m_Corpse_Detector_Time = 1.0f; //how often should the search method be called
    [SerializeField] protected float m_Corpse_Detector_Radius = 0.85f; //how large is the radius for detecting corpses
    [SerializeField] protected float m_Corpse_Walk_Radius = 0.65f; //object will walt to this radius, so it looks more natural in all direction around corpse
    [SerializeField] protected float m_Corpse_Walk_Time = 6.5f; //how long should the object keep walking to one specific point
    [SerializeField] protected float m_Corpse_Walk_Time_Total = 30.0f; //how long should the object keep walking forever until it looses interest in a corpse
    [SerializeField, ReadOnly] protected UnityEngine.Vector3 m_Corpse_Position;
    /// <summary>
    /// The search timer reschedules itself from Search_For_Corpses, and the walk-stop timer's
    /// activity is what Is_Moving_To_Corpse reports.
    /// </summary>
    [SerializeField, ReadOnly] protected SerializableTimerController.SerializableTimer m_Corpse_Search_Timer = new SerializableTimerController.SerializableTimer();
    [SerializeField, ReadOnly] protected SerializableTimerController.SerializableTimer m_Corpse_Walk_Timer = new SerializableTimerController.SerializableTimer();
    [SerializeField, ReadOnly] protected SerializableTimerController.SerializableTimer m_Corpse_Walk_Stop_Timer = new SerializableTimerController.SerializableTimer();

    protected Attack m_Attack = null;
    protected UnityEngine.Collider2D[] m_Enemy_Detector_Colliders = null;
    protected Identity m_Identity = null;
    protected Movement m_Movement = null;
    protected Ownership m_Ownership = null;
    protected Patrol_Point_Processor m_Patrol_Point_Processor = null;

    protected virtual void Awake()
    {
        m_Attack = GetComponent<Attack>();
        m_Identity = GetComponent<Identity>();
        m_Movement = GetComponent<Movement>();
        m_Ownership = GetComponent<Ownership>();
        m_Patrol_Point_Processor = GetComponent<Patrol_Point_Processor>();
        // Needs a child with an Enemy_Detector, whose colliders bound where a found corpse may
        // lie.
        m_Enemy_Detector_Colliders = GetComponentInChildren<Enemy_Detector>().GetComponents<UnityEngine.Collider2D>();
    }

    protected override void Init_Timers()
    {
        base.Init_Timers();
        // Binds each timer to the method it runs when it expires.
        m_Corpse_Search_Timer.Init_Timer(Search_For_Corpses);
        m_Corpse_Walk_Timer.Init_Timer(Move_To_Corpse);
        m_Corpse_Walk_Stop_Timer.Init_Timer(Stop_Move);
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();

        if (m_Corpse_Detector_Enabled == true)
        {
            // The first search waits the interval scaled by RandomRange.GetRandom(), and later
            // searches use the fixed interval.
            m_Corpse_Search_Timer.Start_Timer(m_Corpse_Detector_Time * RandomRange.GetRandom());
        }
    }

    protected override void Stop_Timers_Lifetime()
    {
        base.Stop_Timers_Lifetime();
        m_Corpse_Search_Timer.Stop_Timer();
        m_Corpse_Walk_Timer.Stop_Timer();
        m_Corpse_Walk_Stop_Timer.Stop_Timer();
    }

    protected virtual void On_Stop_Task()
    {
        m_Corpse_Walk_Timer.Stop_Timer();
        m_Corpse_Walk_Stop_Timer.Stop_Timer();
    }

    protected virtual void Search_For_Corpses()
    {
        // Rescheduling before the checks keeps the search repeating even when this call returns
        // early.
        m_Corpse_Search_Timer.Start_Timer(m_Corpse_Detector_Time);

        // A unit already visiting a corpse keeps its current one rather than switching.
        if (m_Ownership.Is_Controlled_By_Player() == true || Is_Moving_To_Corpse() == true || m_Attack.Has_Attack_Target() == true)
        {
            return;
        }

        foreach (UnityEngine.Collider2D corpse in UnityEngine.Physics2D.OverlapCircleAll(this.transform.position, m_Corpse_Detector_Radius, UnityEngine.LayerMask.GetMask(LayerNames.Get_Corpse_Layer(m_Ownership.Get_Owner()))))
        {
            SuperTiled2Unity.SuperMap super_map = corpse.GetComponentInParent<SuperTiled2Unity.SuperMap>();

            // Corpses on another SuperMap are ignored even if they fall inside the circle.
            if (super_map == m_Identity.Get_SuperMap())
            {
                foreach (UnityEngine.Collider2D enemy_detector in m_Enemy_Detector_Colliders)
                {
                    if (enemy_detector.OverlapPoint(corpse.transform.position) == true)
                    {
                        m_Corpse_Position = corpse.transform.position;
                        // The total timer caps the whole visit, and when it fires Stop_Move ends
                        // it.
                        m_Corpse_Walk_Stop_Timer.Start_Timer(m_Corpse_Walk_Time_Total);
                        Move_To_Corpse();
                        return;
                    }
                }
            }
        }
    }

    protected virtual void Move_To_Corpse()
    {
        if (m_Ownership.Is_Controlled_By_Player() == true || m_Attack.Has_Attack_Target() == true)
        {
            Stop_Move();
            return;
        }

        // Restarting the walk timer makes this method pick a new point every m_Corpse_Walk_Time
        // seconds until it is stopped.
        m_Corpse_Walk_Timer.Start_Timer(m_Corpse_Walk_Time);
        // Rotating Vector3.up about the Z axis by a random angle gives a point on a ring of
        // m_Corpse_Walk_Radius around the corpse. For example, 90 degrees turns (0,1,0) into
        // (-1,0,0), so with 0.65 the target is the corpse position plus (-0.65,0,0).
        m_Movement.Move_To(m_Corpse_Position + (UnityEngine.Quaternion.AngleAxis(RandomRange.GetRandom(0, 360), UnityEngine.Vector3.forward) * UnityEngine.Vector3.up * m_Corpse_Walk_Radius));
    }

    protected virtual void Stop_Move()
    {
        // Stops both walk timers, so no further points are chosen.
        On_Stop_Task();

        if (m_Patrol_Point_Processor != null)
        {
            m_Patrol_Point_Processor.Process_Patrol_Point();
        }
    }

    public virtual bool Is_Moving_To_Corpse()
    {
        return m_Corpse_Walk_Stop_Timer.Is_Active();
    }

    protected virtual void OnDrawGizmosSelected()
    {
        UnityEngine.Gizmos.color = UnityEngine.Color.red;
        UnityEngine.Gizmos.DrawWireSphere(transform.position, m_Corpse_Detector_Radius);
        UnityEngine.Gizmos.color = UnityEngine.Color.blue;
        UnityEngine.Gizmos.DrawWireSphere(transform.position, m_Corpse_Walk_Radius);
    }
}
