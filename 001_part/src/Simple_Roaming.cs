#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

public class Simple_Roaming : Base_Roaming
{
    [SerializeField, ReadOnly]
    protected SerializableTimerController.SerializableTimer m_Timer_Wait_Long;
    [SerializeField, ReadOnly]
    protected SerializableTimerController.SerializableTimer m_Timer_Wait_Short;

    protected override void Init_Timers()
    {
        base.Init_Timers();

        m_Timer_Wait_Long.Init_Timer(Roam_If_Can);
        m_Timer_Wait_Short.Init_Timer(On_Roaming_Start);
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();

        On_Roaming_Start();
    }

    protected override void Stop_Timers_Lifetime()
    {
        base.Stop_Timers_Lifetime();

        m_Timer_Wait_Long.Stop_Timer();
        m_Timer_Wait_Short.Stop_Timer();
    }

    protected override void On_Roaming_Start()
    {
        if (Can_Roam())
        {
            m_Timer_Wait_Long.Start_Timer(RandomRange.GetRandom(m_Roaming_Time_Min, m_Roaming_Time_Max));
            return;
        }
        m_Timer_Wait_Short.Start_Timer(1.0f);
    }

    protected virtual void Roam_If_Can()
    {
        if (Can_Roam())
        {
            Roam();
        }
        else
        {
            On_Roaming_Start();
        }
    }
}

#if UNITY_EDITOR
[CustomEditor(typeof(Simple_Roaming), true)]
[CanEditMultipleObjects]
public class Simple_Roaming_Editor : Editor
{
    public override void OnInspectorGUI()
    {
        EditorGUILayoutExtensions.Inspector(serializedObject);

        serializedObject.ApplyModifiedProperties();
    }
}
#endif // UNITY_EDITOR
