/*
 * Keeps a list of spawned destination marker objects and moves the pathfinding target through
 * them. The first marker is the current goal and any later ones are queued. Reaching a goal starts
 * a short wait timer, and when it fires the target advances. Without patrol, the reached marker is
 * deleted and the next one becomes index 0; with patrol, all markers are kept and the target
 * cycles through them. Each new target clears the RVO reached flag and asks AIPath for a new path.
 */
using UnityEngine;
using System;
using Pathfinding;

public class AIDestinationQueueSetter : AIDestinationSetter
{
    [Tooltip("This is the number of seconds that the unit will wait at the current destination " +
        "before going to the next destination.")]
    [SerializeField] protected float m_Waiting_Time = 0.1f;

    [SerializeField] protected GameObject m_Destination_Prefab;

    [Tooltip("These are objects indicating to the unit where it should move to when ordered to move. " +
        "This will always be at least one item.")]
    [SerializeField, ReadOnly] protected Serialized_GameObject_List m_Destinations;

    [Tooltip("While this is true, the unit will loop through its destination points.")]
    [SerializeField, ReadOnly] protected bool m_Patrol;

    [SerializeField] protected SerializableTimerController.SerializableTimer m_Timer_Waiting;

    protected AIPath m_AIPath;

    protected virtual void Awake()
    {
        m_AIPath = GetComponent<AIPath>();
    }

    protected override void Init_Timers()
    {
        base.Init_Timers();

        // Binds the wait timer's expiry to Timer_Next_Destination, which is what advances the
        // queue after a pause.
        m_Timer_Waiting.Init_Timer(Timer_Next_Destination);
    }

    protected override void Stop_Timers_Lifetime()
    {
        base.Stop_Timers_Lifetime();

        m_Timer_Waiting.Stop_Timer();
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();

        // Makes sure marker 0 exists, placed at the parent's position, because the position
        // overload of Set_Destination reads index 0 unconditionally.
        if (m_Destinations.Count == 0)
            Add_Destination(transform.parent.position);
    }

    protected virtual void On_Stop_Task() => m_Timer_Waiting.Stop_Timer();

    /// <summary>
    /// Destroys this unit's own markers, then takes over the other setter's marker objects and
    /// moves them under this unit's parent, along with its patrol flag and target.
    /// </summary>
    public virtual void Copy_From(AIDestinationQueueSetter ai_destination_queue_setter)
    {
        foreach (SerializedGameObject destination in m_Destinations)
            GUID_Manager.Destroy_Serialized(destination);

        m_Destinations.Clear();

        foreach (SerializedGameObject destination in ai_destination_queue_setter.m_Destinations)
        {
            m_Destinations.Add(destination);
            destination.transform.parent = transform.parent;
        }

        m_Patrol = ai_destination_queue_setter.m_Patrol;
        target = ai_destination_queue_setter.target;
    }

    protected virtual void Add_Destination(Vector3 position) => m_Destinations.Add(GUID_Manager.Instantiate_Serialized(m_Destination_Prefab, position, default, transform.parent));

    protected virtual void Clear()
    {
        // Walks from the end so removals do not shift indices still to visit, and stops at index 1
        // so marker 0 always survives.
        for (int i = m_Destinations.Count - 1; i >= 1; --i)
            Delete_At(i);
    }

    protected virtual void Delete_At(int i)
    {
        GUID_Manager.Destroy_Serialized(m_Destinations[i]);
        m_Destinations.RemoveAt(i);
    }

    public virtual void Set_Destination(Transform target_transform)
    {
        // Queued markers are dropped, but the target becomes an outside transform rather than
        // marker 0.
        Clear();
        target = target_transform;
        Set_New_Destination_Assigned();
    }

    public virtual void Set_Destination(Vector3 target_position, bool queue)
    {
        // Marker 0 is always the target here. Queuing appends a marker and keeps the current goal;
        // otherwise the extra markers are removed and marker 0 is moved to the new position.
        target = m_Destinations[0].transform;

        if (queue)
            Add_Destination(target_position);
        else
        {
            Clear();
            target.position = target_position;
        }

        Set_New_Destination_Assigned();
    }

    protected virtual void Set_New_Destination_Assigned()
    {
        m_AIPath.rvoDensityBehavior.ClearDestinationReached();
        m_AIPath.SearchPath();
    }

    protected virtual void OnReachedDestination()
    {
        // Waits only when another marker exists, and the active check keeps repeated reach events
        // from restarting the pause.
        if (m_Destinations.Count > 1 && !m_Timer_Waiting.Is_Active())
            m_Timer_Waiting.Start_Timer(m_Waiting_Time);
    }

    protected virtual void Timer_Next_Destination()
    {
        if (m_Destinations.Count < 2)
            return;

        if (!m_Patrol)
            Delete_At(0);

        // Patrol with three markers and the target at index 2 gives (2 + 1) % 3 = 0, back to the
        // first. Without patrol, index 0 was just deleted, so the old index 1 has shifted to 0.
        target = m_Destinations[m_Patrol ? ((m_Destinations.IndexOf(target.GetComponent<SerializedGameObject>()) + 1) % m_Destinations.Count) : 0].transform;
        Set_New_Destination_Assigned();
    }

    protected virtual void OnDrawGizmos()
    {
        if (target != null)
        {
            Gizmos.color = Color.white;
            Gizmos.DrawLine(transform.position, target.position);
        }
    }
}
