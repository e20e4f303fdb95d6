/*
 * Takes 0.75 health from its unit every half second while any collider on the Resources layer
 * overlaps a circle of m_Circle_Size around it. The check repeats through a timer that re-arms
 * itself after each test.
 */
using UnityEngine;

public class SubstanceD_Harm_Receiver : JsonSerializedMonoBehaviour
{
    protected const float m_Health_Damage = 0.75f;
    protected const float m_Delay = 0.5f;

    [Tooltip("This timer is active when it must test collisions.")]
    [SerializeField, ReadOnly]
    protected SerializableTimerController.SerializableTimer m_Timer;

    [SerializeField]
    protected float m_Circle_Size = 0.0f;

    protected Health m_Health;

    protected virtual void Awake()
    {
        m_Health = GetComponent<Health>();
    }

    protected override void Init_Timers()
    {
        base.Init_Timers();

        m_Timer.Init_Timer(TestDamage);
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();

        // The first check comes after a random part of the half-second interval, between 0 and 0.5
        // seconds.
        m_Timer.Start_Timer(m_Delay * RandomRange.GetRandom(0.0f, 1.0f));
    }

    protected override void Stop_Timers_Lifetime()
    {
        base.Stop_Timers_Lifetime();

        m_Timer.Stop_Timer();
    }

    protected virtual void TestDamage()
    {
        // Only whether a collider overlaps matters, so several overlapping resources still cost
        // 0.75 once per check.
        Collider2D collision = Physics2D.OverlapCircle(transform.position, m_Circle_Size, LayerMask.GetMask("Resources"));

        if (collision != null)
        {
            m_Health.Set_Health(m_Health.Get_Health() - m_Health_Damage);
        }

        // The timer is restarted whether or not damage was dealt, so checks go on until the timers
        // are stopped.
        m_Timer.Start_Timer(m_Delay);
    }

    protected virtual void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(transform.position, m_Circle_Size);
    }
}
