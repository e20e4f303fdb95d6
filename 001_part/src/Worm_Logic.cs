/*
 * Runs a worm's idle cycle with three timers. Each call to On_Roaming_Start draws a random number.
 * With probability m_Digging_Probability it schedules a dig in, or a dig out if the worm is
 * already dug in; otherwise it schedules a roam. A dig in takes effect when its timer fires and
 * roaming is allowed. A dig out only starts the sprite's animation and waits for On_Dug_Out to
 * clear the state and restart the cycle. Being dug in disables Attack.
 */
using UnityEngine;

public class Worm_Logic : Roaming
{
    [Tooltip("Least number of seconds to stand still before digging in.")]
    [SerializeField] protected float m_Digging_In_Time_Min = 4;
    [Tooltip("Greatest number of seconds to stand still before digging in.")]
    [SerializeField] protected float m_Digging_In_Time_Max = 8;
    [Tooltip("Least number of seconds to wait underground before digging out.")]
    [SerializeField] protected float m_Digging_Out_Time_Min = 4;
    [Tooltip("Greatest number of seconds to wait underground before digging out.")]
    [SerializeField] protected float m_Digging_Out_Time_Max = 8;
    [Tooltip("Likelihood between 0 and 1 that the unit will dig in or out instead of roaming when idle.")]
    [SerializeField] protected float m_Digging_Probability = 0.3f;

    [SerializeField][ReadOnly] protected bool m_Dug_In;
    [SerializeField][ReadOnly] protected SerializableTimerController.SerializableTimer m_Timer_Roaming;
    [SerializeField][ReadOnly] protected SerializableTimerController.SerializableTimer m_Timer_Dig_Out;
    [SerializeField][ReadOnly] protected SerializableTimerController.SerializableTimer m_Timer_Dig_In;

    protected Sprite_Worm m_Sprite_Worm;

    protected override void Awake()
    {
        base.Awake();

        m_Sprite_Worm = transform.parent.GetComponentInChildren<Sprite_Worm>();
    }

    protected virtual void Start()
    {
        m_Timer_Roaming.Init_Timer(Roaming);
        m_Timer_Dig_Out.Init_Timer(Dig_Out);
        m_Timer_Dig_In.Init_Timer(Dig_In_Timer);

        On_Roaming_Start();
    }

    protected virtual void OnDestroy()
    {
        m_Timer_Roaming.Stop_Timer();
        m_Timer_Dig_Out.Stop_Timer();
        m_Timer_Dig_In.Stop_Timer();
    }

    public virtual bool Is_Dug_In() => m_Dug_In;

    /// <summary>
    /// When blocked, it reschedules itself with a new dig-in delay instead of returning to
    /// On_Roaming_Start, so a pending dig in is never turned into a roam.
    /// </summary>
    protected virtual void Dig_In_Timer()
    {
        if (Can_Roam()) Dig_In();
        else m_Timer_Dig_In.Start_Timer(Random.Range(m_Digging_In_Time_Min, m_Digging_In_Time_Max));
    }

    protected override void On_Roaming_Start()
    {
        // With the default 0.3, a draw of 0.25 chooses digging and a draw of 0.6 chooses roaming;
        // a roaming draw starts the roam timer even while the worm is dug in.
        if (Random.Range(0f, 1f) <= m_Digging_Probability)
        {
            if (m_Dug_In) m_Timer_Dig_Out.Start_Timer(Random.Range(m_Digging_Out_Time_Min, m_Digging_Out_Time_Max));
            else m_Timer_Dig_In.Start_Timer(Random.Range(m_Digging_In_Time_Min, m_Digging_In_Time_Max));
        }
        else m_Timer_Roaming.Start_Timer(Random.Range(m_Roaming_Time_Min, m_Roaming_Time_Max));
    }

    protected virtual void Roaming()
    {
        if (Can_Roam()) Roam();
        else m_Timer_Roaming.Start_Timer(Random.Range(m_Roaming_Time_Min, m_Roaming_Time_Max));
    }

    protected virtual void Dig_In()
    {
        // Buildings stop what they are doing.
        transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);

        m_Sprite_Worm.On_Dig_In();
        Set_Dug_In(true);
        On_Roaming_Start();
    }

    protected virtual void Dig_Out()
    {
        // Buildings stop what they are doing.
        transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);

        m_Sprite_Worm.On_Dig_Out();
    }

    public virtual void On_Dug_Out()
    {
        Set_Dug_In(false);
        On_Roaming_Start();
    }

    protected virtual void Set_Dug_In(bool dug_in)
    {
        m_Dug_In = dug_in;
        // Can_Roam treats a disabled Attack as having no target, so a dug-in worm can still pass
        // that check.
        m_Attack.enabled = !m_Dug_In;
    }
}
