using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

[Serializable]
public class Serialized_Movement_List : SerializedComponentReferenceList<Movement> { }

/// <summary>
/// A group of units that move together: the formation object paths to the destination and each
/// unit follows its own grid point, a child of the formation object placed by the formation's
/// shape. The formation faces where it moves, so the grid turns with it.
/// </summary>
public abstract class Formation : JsonSerializedMonoBehaviour
{
    [Tooltip("Distance between neighbouring grid points.")]
    [SerializeField] protected float m_Spacing = 0.3f;

    [Tooltip("The units in this formation; the unit at index i follows grid point i.")]
    [SerializeField, ReadOnly] protected Serialized_Movement_List m_Units = new Serialized_Movement_List();

    [Tooltip("The grid points, one per unit.")]
    [SerializeField, ReadOnly] protected Serialized_GameObject_List m_Grid_Points = new Serialized_GameObject_List();

    [Tooltip("A destination given before the formation started, or positiveInfinity.")]
    [SerializeField, ReadOnly] protected Vector3 m_Pending_Destination = Vector3.positiveInfinity;

    protected AIPath m_AIPath;
    protected AIDestinationQueueSetter m_AIDestinationQueueSetter;

    protected virtual void Awake()
    {
        m_AIPath = GetComponent<AIPath>();
        m_AIDestinationQueueSetter = GetComponent<AIDestinationQueueSetter>();
    }

    /// <summary>
    /// Offset of grid point index of count points from the formation's centre; +y is the front.
    /// </summary>
    protected abstract Vector2 Get_Grid_Offset(int index, int count);

    public virtual IEnumerable<Movement> Get_Units()
    {
        return m_Units;
    }

    public virtual Transform GetGridPoint(Movement movement)
    {
        int index = m_Units.IndexOf(movement);
        return index == -1 ? null : m_Grid_Points[index].transform;
    }

    public virtual void Assign_Units(IEnumerable<Movement> units)
    {
        foreach (Movement unit in units)
        {
            if (m_Units.Contains(unit))
            {
                continue;
            }

            GameObject grid_point = new GameObject("Grid_Point");
            grid_point.transform.SetParent(transform, false);
            grid_point.AddComponent<SerializedGameObject>().Assign_GUID();
            grid_point.GetComponent<SerializedGameObject>().Assign_ChildID();

            m_Units.Add(unit);
            m_Grid_Points.Add(grid_point.GetComponent<SerializedGameObject>());
            unit.m_Formation.Set(this);
        }

        Update_Grid();
    }

    public virtual void Unassign_Unit(Movement unit)
    {
        int index = m_Units.IndexOf(unit);

        if (index == -1)
        {
            return;
        }

        GUID_Manager.Destroy_Serialized(m_Grid_Points[index]);
        m_Grid_Points.RemoveAt(index);
        m_Units.RemoveAt(index);

        if (unit != null && unit.m_Formation.Get() == this)
        {
            unit.m_Formation.Clear();
        }

        Update_Grid();
    }

    public virtual void UnassignAllUnits()
    {
        for (int i = m_Units.Count - 1; i >= 0; --i)
        {
            Unassign_Unit(m_Units[i]);
        }
    }

    public virtual void DeleteFormation()
    {
        UnassignAllUnits();
        GUID_Manager.Destroy_Serialized(this);
    }

    /// <summary>
    /// Places the grid points and makes the formation as fast as its slowest unit.
    /// </summary>
    protected virtual void Update_Grid()
    {
        float speed = Mathf.Infinity;

        for (int i = 0; i < m_Units.Count; ++i)
        {
            m_Grid_Points[i].transform.localPosition = Get_Grid_Offset(i, m_Units.Count) * m_Spacing;
            speed = Mathf.Min(speed, m_Units[i].Get_Max_Speed());
        }

        m_AIPath.maxSpeed = m_Units.Count > 0 ? speed : 0f;
    }

    /// <summary>
    /// A formation made in this frame gets its first destination once its path agent has started.
    /// </summary>
    protected override void Start_Serialized()
    {
        base.Start_Serialized();

        if (m_Pending_Destination.x != Mathf.Infinity)
        {
            m_AIDestinationQueueSetter.Set_Destination(m_Pending_Destination, false);
            m_Pending_Destination = Vector3.positiveInfinity;
        }
    }

    /// <summary>
    /// Sends the formation to the position; every unit follows its grid point.
    /// </summary>
    public virtual void Move_To(Vector3 target_position, bool queue)
    {
        if (m_FirstStart)
        {
            m_AIDestinationQueueSetter.Set_Destination(target_position, queue);
        }
        else
        {
            m_Pending_Destination = target_position;
        }

        foreach (Movement unit in m_Units)
        {
            unit.Set_Speed(m_AIPath.maxSpeed);
            unit.GetComponent<AIDestinationQueueSetter>().Set_Destination(GetGridPoint(unit));
        }
    }
}
