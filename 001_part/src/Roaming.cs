/*
 * Provides idle wandering for units: subclasses schedule attempts in On_Roaming_Start and call
 * Roam. A move happens only when Movement reports the path finished, any enabled Attack has no
 * target, and patrol processing is idle. Roam tries up to ten random points within
 * m_Roaming_Radius of the unit, then up to ten points inside the area's bounds. Roam_To rejects
 * points outside the area collider, tells its siblings to stop their tasks, moves, and rearms the
 * subclass timer.
 */
using UnityEngine;

public abstract class Roaming : MonoBehaviour
{
    [Tooltip("Least number of seconds to stand still before roaming.")]
    [SerializeField] protected float m_Roaming_Time_Min = 2.0f;
    [Tooltip("Greatest number of seconds to stand still before roaming.")]
    [SerializeField] protected float m_Roaming_Time_Max = 4.0f;
    [Tooltip("How far away the next random roaming point will be located from the worms current position at most.")]
    [SerializeField] protected float m_Roaming_Radius = 5.0f;
    [Tooltip("The worms movement is restricted to points inside this collider.")]
    [SerializeField] protected Collider2D m_Roaming_Area;

    [SerializeField][ReadOnly] protected bool m_Is_Roaming;

    protected Attack m_Attack;
    protected Movement m_Movement;
    protected Patrol_Point_Processor m_Patrol_Point_Processor;

    protected abstract void On_Roaming_Start();

    protected virtual void Awake()
    {
        m_Attack = GetComponent<Attack>();
        m_Movement = GetComponent<Movement>();
        m_Patrol_Point_Processor = GetComponent<Patrol_Point_Processor>();
    }

    /// <summary>
    /// A null object clears the area, and Roam_To then accepts any point.
    /// </summary>
    protected virtual void Set_Roaming_Area(GameObject collider) => m_Roaming_Area = collider != null ? collider.GetComponent<Collider2D>() : null;

    protected virtual bool Can_Roam()
    {
        return m_Movement.reachedEndOfPath() &&
                (m_Attack == null || m_Attack.enabled == false || m_Attack.Has_Attack_Target() == false) &&
                !m_Patrol_Point_Processor.Is_Processing();
    }

    protected virtual void Roam()
    {
        // Try roaming to a random point within a circle around the worm.
        for (int i = 0; i < 10; i++) if (Roam_To(transform.position + (Vector3)Random.insideUnitCircle * m_Roaming_Radius)) return;

        // If you don't succeed, try roaming to any point inside the roaming area.
        for (int i = 0; i < 10; i++) if (Roam_To(new Vector3(Random.Range(m_Roaming_Area.bounds.min.x, m_Roaming_Area.bounds.max.x),
            Random.Range(m_Roaming_Area.bounds.min.y, m_Roaming_Area.bounds.max.y), 0)))
                return;
    }

    protected virtual bool Roam_To(Vector3 point)
    {
        // Without an area, every point passes, so the first nearby candidate is used.
        if (m_Roaming_Area != null && !m_Roaming_Area.OverlapPoint(point)) return false;

        // Buildings stop what they are doing.
        transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);

        // The flag is set after the broadcast because the broadcast also reaches this component's
        // On_Stop_Task, which would otherwise clear it again.
        m_Is_Roaming = true;
        m_Movement.Move_To(point, false);
        On_Roaming_Start();

        return true;
    }

    public virtual bool Is_Roaming() => m_Is_Roaming;

    protected virtual void On_Stop_Task() => m_Is_Roaming = false;
}
