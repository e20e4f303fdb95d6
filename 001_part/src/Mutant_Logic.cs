/*
 * Drives idle roaming with two timers: a long random wait that ends in a roam attempt, and a
 * one-second retry wait used whenever roaming is blocked, so the cycle keeps polling until
 * Can_Roam succeeds.
 */
using UnityEngine;

public class Mutant_Logic : Roaming
{
    [SerializeField] protected SerializableTimerController.SerializableTimer m_Timer_Wait_Long;
    [SerializeField] protected SerializableTimerController.SerializableTimer m_Timer_Wait_Short;

    protected virtual void Start()
    {
        m_Timer_Wait_Long.Init_Timer(Roam_If_Can);
        m_Timer_Wait_Short.Init_Timer(On_Roaming_Start);
        // Starts the cycle at once; after each successful move, Roam_To calls On_Roaming_Start
        // again, which rearms the long wait.
        On_Roaming_Start();
    }

    protected virtual void OnDestroy()
    {
        m_Timer_Wait_Long.Stop_Timer();
        m_Timer_Wait_Short.Stop_Timer();
    }

    protected override void On_Roaming_Start()
    {
        if (Can_Roam()) m_Timer_Wait_Long.Start_Timer(Random.Range(m_Roaming_Time_Min, m_Roaming_Time_Max));
        else m_Timer_Wait_Short.Start_Timer(1.0f);
    }

    protected virtual void Roam_If_Can()
    {
        if (Can_Roam()) Roam();
        else On_Roaming_Start();
    }
}
