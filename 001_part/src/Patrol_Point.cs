using UnityEngine;

/// <summary>
/// This class represents a position an Identity with Patrol_Point_Processor can patrol to.
/// Used as a waypoint.
/// </summary>
[System.Serializable]
public class Serialized_Patrol_Point_Reference : SerializedComponentReference<Patrol_Point> { }


/// <summary>
/// Base for waypoints. The processor calls Action, polls Is_Finished, waits Get_Delay, and then
/// moves on to the successor.
/// </summary>
public abstract class Patrol_Point : JsonSerializedMonoBehaviour
{
    #region Inspector

    // ______________________
    // ||                   ||
    // ||     Settings      ||
    // ||___________________||

    [Tooltip("Minimum amount of time to spend before performing the successor of this patrol point.")]
    [SerializeField]
    protected float m_Min_Delay = 0.5f;


    /// <summary>
    /// Get_Delay draws its value from the range between m_Min_Delay and m_Max_Delay, so this
    /// maximum should not be below m_Min_Delay.
    /// </summary>
    [Tooltip("Maximum amount of time to spend before performing the successor of this patrol point.")]
    [SerializeField]
    protected float m_Max_Delay = 2.5f;


    [Tooltip(@"If this is true and
         the units patrol point processor is assigned this patrol point,
         then it will ignore attackable enemies in sight.
         If this is false and
         the units patrol point processor is assigned this patrol point,
         then the unit will attack enemies in sight and after that run the action again.
         The same should happen with similar intermediary tasks.")]
    [SerializeField]
    protected bool m_Forced = false;



    [Tooltip(@"When the action of the patrol point this script is attached to Is_Finished(),
          then the action of the successor Patrol Point is performed, if available.
          The successor can be a GameObject without Patrol_Point component too,
          in which case it would be used as a target marker.")]
    [SerializeField, ReadOnly]
    protected Serialized_Transform_Reference m_Successor;


    [Tooltip("This trigger action is performed when a unit is starting to process this patrol point.")]
    [SerializeField, ReadOnly]
    protected Serialized_Trigger_Action_Reference m_Trigger_Action_Start;


    [Tooltip("This trigger action is performed when a unit has finished processing this patrol point.")]
    [SerializeField, ReadOnly]
    protected Serialized_Trigger_Action_Reference m_Trigger_Action_Finished;

    #endregion



    #region Action

    /// <summary>
    /// Action the patrol point description describes.
    /// </summary>
    public abstract void Action(Identity identity);



    /// <summary>
    /// Whether the action is considered to be finished and
    /// the patrol point processor shall process the successor of this patrol point.
    /// </summary>
    public abstract bool Is_Finished(Identity identity);    
    #endregion



    #region Implementation specific

    /// <summary>
    /// Example: If an aircraft gets disabled at a Patrol_Point_Fly because its HP are depleted,
    /// then command a call to Finish_Patrol_Point. The aircraft can't continue the patrol logic anyway.
    /// </summary>
    public virtual void On_Unit_Disable(Identity identity)
    {
        // A disabled unit can't go on with its patrol point, so the point is finished either way.
        identity.GetComponent<Patrol_Point_Processor>().Finish_Patrol_Point();
    }
    #endregion



    #region Setters, Getters

    /// <summary>
    /// The returned successor should be of type Patrol_Point.
    /// </summary>
    public virtual bool Try_Get_Successor(out Patrol_Point patrol_point)
    {
        // Returns false when the successor is a plain marker transform without a Patrol_Point,
        // even though it is set.
        if (m_Successor.Has() && m_Successor.Get().TryGetComponent<Patrol_Point>(out patrol_point))
        {
            return true;
        }
        patrol_point = null;
        return false;
    }


    public virtual void Set_Successor(GameObject successor)
    {
        // A point can never be its own successor; passing itself or null clears the link.
        m_Successor.Set(successor != null && successor != gameObject ? successor.GetComponent<Transform>() : null);
    }



    public virtual void Set_Trigger_Action_Start(GameObject trigger_action)
    {
        m_Trigger_Action_Start.Set(trigger_action != null ? trigger_action.GetComponent<Trigger_Action>() : null);
    }


    public virtual void Set_Trigger_Action_Finished(GameObject trigger_action)
    {
        m_Trigger_Action_Finished.Set(trigger_action != null ? trigger_action.GetComponent<Trigger_Action>() : null);
    }

    

    public virtual bool Is_Forced() => m_Forced;


    /// <summary>
    /// For example, the defaults 0.5 and 2.5 give a wait somewhere between 0.5 and 2.5 seconds.
    /// </summary>
    public virtual float Get_Delay() => RandomRange.GetRandom(m_Min_Delay, m_Max_Delay);

    #endregion



    /// <summary>
    /// Performs the action of the assigned Trigger_Action.
    /// </summary>
    protected virtual void Trigger_Action_Start()
    {
        if (m_Trigger_Action_Start.Has())
        {
            m_Trigger_Action_Start.Get().Action(gameObject);
        }
    }


    public virtual void Trigger_Action_Finished()
    {
        if (m_Trigger_Action_Finished.Has())
        {
            m_Trigger_Action_Finished.Get().Action(gameObject);
        }
    }



    #region Scene view / Editor Utility

    protected virtual void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Patrol_Points/" + GetType().Name + ".png");

        // Blue Line towards Successor.
        if (m_Successor.Has())
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(transform.position, m_Successor.Get().position);
        }
        // Green Line towards Trigger_Action_Start.
        if (m_Trigger_Action_Start.Has())
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, m_Trigger_Action_Start.Get().transform.position);
        }
        // Yellow Line towards Trigger_Action_Finished.
        if (m_Trigger_Action_Finished.Has())
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(transform.position, m_Trigger_Action_Finished.Get().transform.position);
        }
    }
    #endregion
}
