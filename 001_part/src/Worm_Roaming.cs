/*
 * Drives an idle worm between roaming and digging in or out. Each idle cycle begins in
 * Start_Serialized and again after every finished dig. It arms either the roaming timer or, with
 * chance m_Digging_Probability, the dig-in or dig-out timer, depending on m_Dug_In. Each wait is
 * drawn at random between the matching min and max, and being dug in disables m_Attack. Digging
 * out takes two steps: Dig_Out only starts the sprite's animation, and m_Dug_In stays true until
 * On_Dug_Out is called.
 */
using UnityEngine;

public class Worm_Roaming : Base_Roaming {
    [Tooltip("Least number of seconds to stand still before digging in.")]
    [SerializeField]
    protected float m_Digging_In_Time_Min = 4;
    [Tooltip("Greatest number of seconds to stand still before digging in.")]
    [SerializeField]
    protected float m_Digging_In_Time_Max = 8;
    [Tooltip("Least number of seconds to wait underground before digging out.")]
    [SerializeField]
    protected float m_Digging_Out_Time_Min = 4;
    [Tooltip("Greatest number of seconds to wait underground before digging out.")]
    [SerializeField]
    protected float m_Digging_Out_Time_Max = 8;
    [Tooltip("Likelihood between 0 and 1 that the unit will dig in or out instead of roaming when idle.")]
    [SerializeField]
    protected float m_Digging_Probability = .3f;
    [SerializeField]
    [ReadOnly]
    protected bool m_Dug_In;
    [ReadOnly]
    [SerializeField]
    protected SerializableTimerController.SerializableTimer m_Timer_Roaming;
    [SerializeField]
    [ReadOnly]
    protected SerializableTimerController.SerializableTimer m_Timer_Dig_Out;
    [SerializeField]
    [ReadOnly]
    protected SerializableTimerController.SerializableTimer m_Timer_Dig_In;
    protected Sprite_Worm m_Sprite_Worm;

    protected override void Awake() {
        base.Awake();
        m_Sprite_Worm = transform.parent.GetComponentInChildren<Sprite_Worm>();
    }

    protected override void Init_Timers() {
        base.Init_Timers();
        m_Timer_Roaming.Init_Timer(Roaming);
        m_Timer_Dig_Out.Init_Timer(Dig_Out);
        m_Timer_Dig_In.Init_Timer(Dig_In_Timer);
    }

    protected override void Start_Serialized() {
        base.Start_Serialized();
        On_Roaming_Start();
    }

    /// <summary>
    /// All three timers are stopped along with the base lifetime timers, so none of them fires
    /// after the worm's lifetime ends.
    /// </summary>
    protected override void Stop_Timers_Lifetime() {
        base.Stop_Timers_Lifetime();
        m_Timer_Roaming.Stop_Timer();
        m_Timer_Dig_Out.Stop_Timer();
        m_Timer_Dig_In.Stop_Timer();
    }

    public virtual bool Is_Dug_In() {
        return m_Dug_In;
    }

    protected virtual void Dig_In_Timer() {
        // When roaming is not allowed, the dig is postponed by a fresh random wait instead of
        // dropped; Roaming does the same.
        if (Can_Roam()) {
            Dig_In();
        } else {
            m_Timer_Dig_In.Start_Timer(RandomRange.GetRandom(m_Digging_In_Time_Min, m_Digging_In_Time_Max));
        }
    }

    protected override void On_Roaming_Start() {
        // Example with a probability of 0.3: a draw of 0.2 arms a dig timer, while a draw of 0.5
        // arms the roaming timer.
        if (RandomRange.GetRandom(0, 1F) <= m_Digging_Probability) {
            if (m_Dug_In) {
                m_Timer_Dig_Out.Start_Timer(RandomRange.GetRandom(m_Digging_Out_Time_Min, m_Digging_Out_Time_Max));
            } else {
                m_Timer_Dig_In.Start_Timer(RandomRange.GetRandom(m_Digging_In_Time_Min, m_Digging_In_Time_Max));
            }
        } else {
            m_Timer_Roaming.Start_Timer(RandomRange.GetRandom(m_Roaming_Time_Min, m_Roaming_Time_Max));
        }
    }

    protected virtual void Roaming() {
        if (Can_Roam()) {
            Roam();
        } else {
            m_Timer_Roaming.Start_Timer(RandomRange.GetRandom(m_Roaming_Time_Min, m_Roaming_Time_Max));
        }
    }

    protected virtual void Dig_In() {
        // Current tasks are stopped before the sprite changes, so the worm does not keep moving or
        // acting while it burrows.
        transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
        m_Sprite_Worm.On_Dig_In();
        Set_Dug_In(true);
        On_Roaming_Start();
    }

    protected virtual void Dig_Out() {
        transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
        m_Sprite_Worm.On_Dig_Out();
    }

    public virtual void On_Dug_Out() {
        Set_Dug_In(false);
        On_Roaming_Start();
    }

    /// <summary>
    /// This is the only place m_Dug_In changes, which keeps m_Attack disabled exactly while the
    /// worm is underground.
    /// </summary>
    protected virtual void Set_Dug_In(bool dug_in) {
        m_Dug_In = dug_in;
        m_Attack.enabled = !m_Dug_In;
    }
}
