/*
 * Drives harvesters that the player does not control. After an ownership change it stops its timer
 * and restarts it only for non-player owners. Each time the timer fires, it sends an idle
 * harvester to a refinery if full, or else to the next resource. It then re-arms the timer with a
 * random delay.
 */
using UnityEngine;

public class Harvester_AI : JsonSerializedMonoBehaviour {
    [SerializeField] protected float m_Search_Min_Time = 5;
    [SerializeField] protected float m_Search_Max_Time = 15;
    [SerializeField] protected SerializableTimerController.SerializableTimer m_Timer;

    protected Ownership m_Ownership;
    protected Harvester_Logic m_Harvester_Logic;

    protected virtual void Awake() {
        m_Ownership = GetComponent<Ownership>();
        m_Harvester_Logic = GetComponent<Harvester_Logic>();
    }
    
    protected override void Init_Timers() {
        base.Init_Timers();
        m_Timer.Init_Timer(Search_Resources);
    }
    protected override void Stop_Timers_Lifetime() {
        base.Stop_Timers_Lifetime();
        m_Timer.Stop_Timer();
    }
    
    protected virtual void On_Ownership_Change_Finished() {
        m_Timer.Stop_Timer();
        if (!m_Ownership.Is_Controlled_By_Player()) {
            Start_Timer();
        }
    }

    protected virtual void Search_Resources() {
        if (m_Harvester_Logic.Get_State() == Harvester_Logic.HarvesterState.IDLE) {
            if (m_Harvester_Logic.Is_Full()) {
                m_Harvester_Logic.Move_To_Next_Refinery();
            } else {
                m_Harvester_Logic.Move_To_Next_Resource();
            }
        }
        Start_Timer();
    }
    protected virtual void Start_Timer() {
        // The delay lies between the min and max search times, which are 5 and 15 seconds by
        // default.
        m_Timer.Start_Timer(RandomRange.GetRandom(m_Search_Min_Time, m_Search_Max_Time));
    }
}
