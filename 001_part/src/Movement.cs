/*
 * Drives a unit's pathfinding agent. Orders go to AIDestinationQueueSetter, and speed is
 * AIPath.maxSpeed, which Reset_Speed restores from the value given to Set_Max_Speed. On_Stop_Task
 * and On_Attack_Stop either send the unit back to its formation grid point or halt it with zero
 * speed and its own transform as target. Move_To_Transporter remembers a transporter, and
 * OnReachedDestination boards it and notifies subscribers. FixedUpdate ends the task once a
 * see-point target enters the fire zone. The static Is_Walkable checks a position for a group of
 * units.
 */
using System;
using System.Collections.Generic;

using Pathfinding;

using UnityEngine;

[Serializable]
public class Serialized_Formation_Reference : SerializedComponentReference<Formation> { }


public class Movement : JsonSerializedMonoBehaviour
{
    [Tooltip("Whether the user is allowed to send move orders to this movable unit.")]
    [SerializeField]
    [ReadOnly]
    protected bool m_User_Controlled_Movement = true;

    [Tooltip("This variable stores which formation this unit is part of.")]
    public Serialized_Formation_Reference m_Formation;

    [Tooltip("This variable stores the transporter that this unit intends to board, if any.")]
    [SerializeField]
    [ReadOnly]
    protected Serialized_Transporter_Reference m_Transporter;

    [Tooltip("If this is true, the unit will stop to move once the target comes into attack range.")]
    [SerializeField]
    [ReadOnly]
    protected bool m_Stop_If_Target_Visible;

    [Tooltip("This unit will move this far if the player pressed the disperse hotkey.")]
    [SerializeField]
    protected float m_Disperse_Radius = 0.4f;

    [Tooltip("This is true if the player has pressed the disperse hotkey at least once before,\n" +
             "          so that units will disperse towards a similar direction when pressing the hotkey again.")]
    [SerializeField]
    [ReadOnly]
    protected bool m_Picked_Random_Pos;

	[Tooltip("These objects will receive a message in case this unit has reached its destination.")]
	[SerializeField]
	[ReadOnly]
    protected Serializable_Transform_HashSet m_OnReachedDestination_Subscribers;

    /// <summary>
    /// Not serialized, so it stays 0 until Set_Max_Speed is called. Reset_Speed copies it into
    /// AIPath.
    /// </summary>
    protected float m_Max_Speed;

    protected AIDestinationQueueSetter m_AIDestinationQueueSetter;
    protected AIPath m_AIPath;
    protected Rigidbody2D m_FireZone_Rigidbody2D;
    protected Identity m_Identity;

    protected NNConstraint m_Movable_Constraint;
    protected Seeker m_Seeker;


    protected virtual void Awake()
    {
        m_AIDestinationQueueSetter = GetComponent<AIDestinationQueueSetter>();
        m_AIPath = GetComponent<AIPath>();
        // Null when no Immediate_Target child with a Rigidbody2D exists. FixedUpdate then never
        // stops a see-point move.
        m_FireZone_Rigidbody2D = GetComponentInChildren<Immediate_Target>()?.GetComponent<Rigidbody2D>();
        m_Identity = GetComponent<Identity>();
        m_Seeker = GetComponent<Seeker>();

        // Limits nearest-node lookups to tags this unit's Seeker can traverse.
        m_Movable_Constraint = new NNConstraint();
        m_Movable_Constraint.tags = m_Seeker.traversableTags;
        m_Movable_Constraint.distanceXZ = true;
    }

    protected virtual void OnReachedDestination()
    {
        if (m_Transporter.Has())
        {
            // The transporter is read into a local first, because the On_Stop_Task broadcast
            // clears m_Transporter.
            Transporter transporter = m_Transporter.Get();
            transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
            transporter.Board_Unit(m_Identity);
        }

        // Iterates over a copy, so subscribers can unsubscribe inside their callback.
        foreach (var subscriber in new Serializable_Transform_HashSet(m_OnReachedDestination_Subscribers))
        {
            if (subscriber != null)
            {
                subscriber.BroadcastMessage(
                    "OnReachedDestination_Remote",
                    m_Identity,
                    SendMessageOptions.DontRequireReceiver);
            }
        }
	}

	public virtual void Subscribe_OnReachedDestination(GameObject subscriber)
	{
		m_OnReachedDestination_Subscribers.Add(subscriber.transform);
	}

	public virtual void Unsubscribe_OnReachedDestination(GameObject subscriber)
	{
		m_OnReachedDestination_Subscribers.Remove(subscriber.transform);
	}

	protected virtual void On_Attack_Stop()
	{
		//ensure units stop to attack once they have reached the attack target
		//but not the move destination
		if (m_AIDestinationQueueSetter.target != null)
		{
			return;
		}

		if (m_Formation.Has())
		{
			Follow_Formation();
		}
		else
		{
			Reset_Speed(); //required for attacks triggered by clicking a target
		}
	}

	protected virtual void On_Start_Landing()
	{
		// Landing suspends both path searching and moving. On_Stop_Landing turns both back on.
		m_AIPath.canSearch = false;
		m_AIPath.canMove = false;
	}

	protected virtual void On_Stop_Landing()
	{
		m_AIPath.canSearch = true;
		m_AIPath.canMove = true;
	}

	public virtual void Move_To(
		Vector3 target_position,
		bool queue = false)
	{
        // Every new order restores speed, undoing the zero speed set by On_Stop_Task, and resets
        // the disperse direction memory.
        m_Picked_Random_Pos = false;
		Reset_Speed();
		m_AIDestinationQueueSetter.Set_Destination(target_position,
			queue);
	}

	public virtual void Move_To_Target(
		Transform target_transform)
	{
        m_Picked_Random_Pos = false;
		Reset_Speed();
		m_AIDestinationQueueSetter.Set_Destination(target_transform);
	}

	public virtual Vector3 Get_Nearest_Reachable_Position(Vector3 position)
	{
        // Copies the Seeker's graph mask on every call, so the current mask is used.
        m_Movable_Constraint.graphMask = m_Seeker.graphMask;
        return AstarPath.active.GetNearest(position, m_Movable_Constraint).position;
	}

    public virtual void Move_To_Transporter(Transporter transporter)
    {
        m_Transporter.Set(transporter);
        transporter.On_Move_To_Transporter(this);
        Move_To_Target(transporter.transform);
        // Makes the unit go all the way to the transporter's position instead of stopping near it.
        // Nothing here sets the mode back.
        m_AIPath.whenCloseToDestination = CloseToDestinationMode.ContinueToExactDestination;
    }

    public virtual void Move_To_See_Point(Vector3 target_position)
	{
		Move_To(target_position, false);
		// Set after Move_To. FixedUpdate then watches for the target entering the fire zone.
		m_Stop_If_Target_Visible = true;
	}

	public virtual bool Get_Stop_If_Target_Visible()
	{
		return m_Stop_If_Target_Visible;
	}

	public virtual bool reachedEndOfPath()
	{
		// Having no target, or a disabled AIPath, also counts as having arrived.
		return m_AIDestinationQueueSetter.target == null || m_AIPath.reachedEndOfPath || !m_AIPath.enabled;
	}

	public virtual bool Is_User_Controlled()
	{
		return m_User_Controlled_Movement;
	}

	public virtual bool Is_Following()
	{
		// Following means the target transform carries an Identity, that is, it is an entity.
		return m_AIDestinationQueueSetter.target != null 
			&& m_AIDestinationQueueSetter.target.GetComponent<Identity>() != null;
	}

	public virtual void Set_Speed(float speed)
	{
		m_AIPath.maxSpeed = speed;
	}

	public virtual void Reset_Speed()
	{
		m_AIPath.maxSpeed = m_Max_Speed;
	}

	public virtual float Get_Max_Speed()
	{
		return m_Max_Speed;
	}

	public virtual void Set_Max_Speed(float max_speed)
	{
		m_Max_Speed = max_speed;
	}

	protected virtual void On_Stop_Task()
	{
		m_Transporter.Clear();
		m_Stop_If_Target_Visible = false;

		if (m_Formation.Has())
		{
			Follow_Formation();
		}
		else
		{
			Set_Speed(0f);
			// Zero speed plus the unit's own transform as target keeps it in place.
			m_AIDestinationQueueSetter.target = transform;
		}
	}

	protected virtual void FixedUpdate()
	{
		if (SerializedMonoBehaviour.m_IsDeserializing 
            || !m_Stop_If_Target_Visible
			|| m_AIDestinationQueueSetter.target == null 
			|| m_FireZone_Rigidbody2D == null ||
			!m_FireZone_Rigidbody2D.OverlapPoint(m_AIDestinationQueueSetter.target.position))
		{
			return;
		}

		transform.parent.BroadcastMessage("On_Stop_Task",
			SendMessageOptions.DontRequireReceiver);
	}

	protected virtual void Follow_Formation()
	{
		// Adopts the formation's current speed, then heads to this unit's grid point.
		Set_Speed(m_Formation.Get().GetComponent<AIPath>().maxSpeed);
		m_AIDestinationQueueSetter.Set_Destination(m_Formation.Get().GetGridPoint(this));
	}

	public virtual void DisperseUnit()
	{
		if (m_Formation.Has())
		{
			// A unit in a formation must leave it before dispersing.
			throw new Exception("Units in formation cannot disperse without "
				+ "having disbaneded before.");
		}

		

        // Rotates the unit's up vector about its forward axis and scales it by m_Disperse_Radius.
        // The first press allows ±180°, later presses ±60°. For example, a random 0.5 on a first
        // press turns by 90°, so the unit moves 0.4 sideways.
        Move_To(
			transform.position
			+ Quaternion.AngleAxis(RandomRange.GetRandom(-1f, 1f) * (m_Picked_Random_Pos ? 60f : 180f), transform.forward)
			* transform.up * m_Disperse_Radius,
			false);

        m_Picked_Random_Pos = true;
	}

	public static bool Is_Walkable(Vector3 position, 
		IEnumerable<Identity> identities)
	{
        // One constraint per distinct graph mask among the user-controlled movable units, so units
        // sharing a mask are checked once.
        Dictionary<int, NNConstraint> constraints = new Dictionary<int, NNConstraint>();

        foreach (var identity in identities)
        {
            if (identity.TryGetComponent<Seeker>(out var seeker) 
                && identity.TryGetComponent<Movement>(out var movement)
                && movement.Is_User_Controlled())
            {
                //create a new NNConstraint if no matching graph mask is present
                int graphMask = seeker.graphMask.value;
                if (!constraints.ContainsKey(graphMask))
                {
                    constraints[graphMask] = NNConstraint.Default;
                    constraints[seeker.graphMask.value].graphMask = graphMask;
                }
            }
        }

        foreach (var constraint in constraints.Values)
        {
            GraphNode node = AstarPath.active.GetNearest(position, constraint).node;
            
            // Fails when no node is found or the node is not walkable.
            if (!(node?.Walkable ?? false))
            {
                return false;
            }

            // The node's graph is treated as a grid. The position must lie within one node size of
            // the node's centre; with nodeSize 0.5, a point 0.6 away fails.
            float size = ((GridGraph)node.Graph).nodeSize;
            if ((position - (Vector3)node.position).sqrMagnitude > size * size)
            {
                return false;
            }
        }

        // A group with no qualifying unit, for example an empty one, is reported as not walkable.
        return constraints.Keys.Count > 0;
	}
}
