#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

public class Patrol_Point_Processor : JsonSerializedMonoBehaviour
{
    //Serializable Fields

    [Tooltip("The unit is going to process this patrol point once the patrol points delay passed.")]
    [SerializeField, ReadOnly]
    protected Serialized_Patrol_Point_Reference m_Patrol_Point;
    [Tooltip("Patrol points are processed after a given delay, " +
        "so that units can wait a Patrol Point before performing the next action.")]
    [SerializeField, ReadOnly]
    protected SerializableTimerController.SerializableTimer m_Timer_Successor;

    //Non Serializable Fields

    protected Attack m_Attack;
    protected Identity m_Identity;
    protected Mind_Control_Receiver m_Mind_Control_Receiver;

    protected virtual void Awake()
    {
        m_Identity = GetComponent<Identity>();
        m_Attack = GetComponent<Attack>();
        m_Mind_Control_Receiver = GetComponent<Mind_Control_Receiver>();
    }

    protected override void Init_Timers()
    {
        base.Init_Timers();

        m_Timer_Successor.Init_Timer(Set_Successor);
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();

        Process_Patrol_Point();
    }

    protected override void Stop_Timers_Lifetime()
    {
        base.Stop_Timers_Lifetime();

        m_Timer_Successor.Stop_Timer();
    }

    protected virtual void FixedUpdate()
    {
        if (m_IsDeserializing)
        {
            return;
        }

        if (m_Patrol_Point.Has() && !m_Timer_Successor.Is_Active() && m_Patrol_Point.Get().Is_Finished(m_Identity))
        {
            Finish_Patrol_Point();
        }
    }

    protected virtual void OnDisable()
    {
        if (m_IsDeserializing)
        {
            return;
        }

        if (m_Patrol_Point.Has())
        {
            m_Patrol_Point.Get().On_Unit_Disable(m_Identity);
        }
    }

    // Virtuals

    public virtual void Finish_Patrol_Point()
    {
        m_Patrol_Point.Get().Trigger_Action_Finished();

        if (m_Patrol_Point.Get().Try_Get_Successor(out Patrol_Point successor))
        {
            m_Timer_Successor.Start_Timer(successor.Get_Delay());
        }
        else
        {
            m_Patrol_Point.Clear();
        }
    }

    // Receive Messages

    protected virtual void On_Attack_Stop()
    {
        if (m_Mind_Control_Receiver == null || !m_Mind_Control_Receiver.Is_Mind_Controlled())
        {
            if (m_Attack == null || !m_Attack.Has_Attack_Target())
            {
                Process_Patrol_Point();
            }
        }
    }

    protected virtual void On_Stop_Mind_Controlled()
    {
        Process_Patrol_Point();
    }

    // Virtuals Setters

    protected virtual void Set_Successor()
    {
        if (!m_Patrol_Point.Get().Try_Get_Successor(out Patrol_Point successor))
        {
            return;
        }

        m_Patrol_Point.Set(successor);

        if (m_Attack == null || !m_Attack.Has_Attack_Target())
        {
            Process_Patrol_Point();
        }
    }

    // Getters and Setters

    public virtual void Set_Patrol_Point(Patrol_Point patrol_point)
    {
        m_Patrol_Point.Set(patrol_point);
    }

    public virtual void Process_Patrol_Point()
    {
        if (m_Patrol_Point.Has())
        {
            // Stop current task
            transform.parent.BroadcastMessage(nameof(In_Control.On_Stop_Task), SendMessageOptions.DontRequireReceiver);

            m_Patrol_Point.Get().Action(m_Identity);
        }
    }

    public virtual bool Is_Processing()
    {
        return m_Patrol_Point.Has();
    }

    public virtual bool Is_Processing_Forced_Action()
    {
        return m_Patrol_Point.Has() && m_Patrol_Point.Get().Is_Forced();
    }

    // Visualization

    protected virtual void OnDrawGizmos()
    {
        if (m_Patrol_Point.Has())
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(transform.position, m_Patrol_Point.Get().transform.position);
        }
    }
}

#if UNITY_EDITOR
[CustomEditor(typeof(Patrol_Point_Processor), true)]
[CanEditMultipleObjects]
public class Patrol_Point_Processor_Editor : Editor
{
    public override void OnInspectorGUI()
    {
        EditorGUILayoutExtensions.Inspector(serializedObject);

        serializedObject.ApplyModifiedProperties();
    }
}
#endif // UNITY_EDITOR
