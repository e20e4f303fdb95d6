/*
 * Periodically shares this unit's detected enemies with nearby allies. It sits on the object
 * holding the Enemy_Detector, while Identity and Ownership come from the parent. On each alert
 * tick it reads the detector's targets and, unless there are none or the unit is player
 * controlled, finds entities on the controller's entity layer within m_Alert_Radius. Every ally on
 * the same SuperMap other than this unit gets the target set through its own child Enemy_Detector.
 */
using UnityEngine;

public class Enemy_Alert : JsonSerializedMonoBehaviour
{
    [SerializeField] protected float m_Alert_Radius = 0.85f; //how large is the radius for alerting allies
    [SerializeField] protected float m_Alert_Time = 1.0f; //how often should the alert method be called
    [SerializeField, ReadOnly] protected SerializableTimerController.SerializableTimer m_Alert_Timer = new SerializableTimerController.SerializableTimer();

    protected Identity m_Identity = null;
    protected Ownership m_Ownership = null;
    protected Enemy_Detector m_Enemy_Detector = null;

    protected virtual void Awake()
    {
        m_Identity = transform.parent.GetComponent<Identity>();
        m_Ownership = transform.parent.GetComponent<Ownership>();
        m_Enemy_Detector = GetComponent<Enemy_Detector>();
    }

    protected override void Init_Timers()
    {
        m_Alert_Timer.Init_Timer(Alert_Nearby_Allies);
    }

    protected override void Start_Serialized()
    {
        base.Start();

        // A radius of zero disables alerting, because the timer is never started.
        if (m_Alert_Radius != 0.0f)
        {
            // The first alert waits the interval scaled by RandomRange.GetRandom(), and later ones
            // reschedule at the fixed interval.
            m_Alert_Timer.Start_Timer(m_Alert_Time * RandomRange.GetRandom());
        }
    }

    protected override void Stop_Timers_Lifetime()
    {
        base.Stop_Timers_Lifetime();
        m_Alert_Timer.Stop_Timer();
    }

    protected virtual void Alert_Nearby_Allies()
    {
        // Rescheduled first so that early returns do not end the cycle.
        m_Alert_Timer.Start_Timer(m_Alert_Time);

        SerializableHashSet_Identity enemy_list = m_Enemy_Detector.Get_Targets();
        if (enemy_list.Count == 0 || m_Ownership.Is_Controlled_By_Player() == true)
        {
            return; //if no enemies, no point on sending alert
        }

        // The mask comes from the controller rather than the owner, so only that controller's
        // entity layer is searched.
        foreach (UnityEngine.Collider2D detection_collider in UnityEngine.Physics2D.OverlapCircleAll(transform.position, m_Alert_Radius, UnityEngine.LayerMask.GetMask(LayerCollisionMatrix.m_Entity_Layer[m_Ownership.Get_Controller()])))
        {
            if (detection_collider.TryGetComponent(out Sprite_Logic attempted_ally) == true)
            {
                if (attempted_ally.m_Identity == m_Identity || attempted_ally.m_Identity.Get_SuperMap() != m_Identity.Get_SuperMap())
                {
                    continue; //if ally is us or on a different map, ignore
                }

                // Allies without an Enemy_Detector in their children are skipped.
                Enemy_Detector ally_enemy_detector = attempted_ally.m_Identity.GetComponentInChildren<Enemy_Detector>();
                if (ally_enemy_detector != null)
                {
                    ally_enemy_detector.On_Remote_Attack_Targets(enemy_list);
                }
            }
        }
    }

    protected virtual void OnDrawGizmosSelected()
    {
        UnityEngine.Gizmos.color = UnityEngine.Color.red;
        UnityEngine.Gizmos.DrawWireSphere(transform.position, m_Alert_Radius);
    }
}
