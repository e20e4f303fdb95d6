using System.Collections.Generic;
using System.Linq;
using UnityEngine;



/// <summary>
/// Stores the timers so that they can be properly restored after deserializing.
/// </summary>
[System.Serializable]
public class SerializableTimerController : JsonSerializedMonoBehaviour
{
    /// <summary>
    /// Last awakened controller; timers register with it, so it must exist before any timer starts.
    /// </summary>
    protected static SerializableTimerController Instance;


    protected virtual void Awake()
    {
        Instance = this;
    }


    protected virtual void FixedUpdate()
    {
        if (m_IsDeserializing) return;

        // Iterates a copy because a timer callback may add or remove timers from m_Timers.
        foreach (SerializableTimer timer in new HashSet<SerializableTimer>(m_Timers)) {
            // This loop has some strange behavior.
            // The timer may be removed during its iteration step, it still works to call remove multiple times.
            // A timer can still be in the pool after its callback has been called
            // A timer can be null in the pool, because the object that had instantiated it (and its SO) had been destroyed.
            // Race conditions probably exist, but even when three separate Timers had been added in a single timestep, the restored (Instance.m_Timers) and active Timers (m_Timers) were the same.
            // The current stable behaviour is more likely not the result of good timer programming but rather a lucky coincidence.
            // There should be more Unit tests for testing Timer behavior and implementing game logic with Timers.
            if (m_Timers.Contains(timer)) {
                // A Unity object that was destroyed compares equal to null, so such entries are
                // dropped here.
                if (timer != null) {
                    timer.UpdateTimer();
                } else {
                    m_Timers.Remove(timer);
                }
            }
        }
    }


    protected HashSet<SerializableTimer> m_Timers = new HashSet<SerializableTimer>();


    [System.Serializable]
    public class SerializableTimer
    {
        public delegate void Return_Method();

        /// <summary>
        /// A negative or zero time means inactive; a loaded positive value resumes counting when
        /// Init_Timer runs.
        /// </summary>
        [Tooltip("This is the number of seconds remaining until the event callback is triggered.\n" +
            "            If Start_Timer(0f) is called, the timer will be executed immediately and not pooled.\n" +
            "            If it is called with a positive value, the Timer will be registered with the Pool at\n" +
            "            the time Start_Timer is called and upon component deserialization."), SerializeField, ReadOnly] protected float m_Time;
        [Tooltip("This method will be called when the time has run out.\n" +
            "            It is not serialized and must be assigned deterministically by the component that owns the Timer.\n" +
            "            It may be null, so that timers can also be used to measure time passed in a serialization-safe way.")] protected Return_Method m_Return_Method;


        /// <summary>
        /// Must be called after every load, because only m_Time is saved and the callback and pool
        /// entry are not.
        /// </summary>
        public virtual void Init_Timer(Return_Method return_method = null)
        {
            m_Return_Method = return_method;
            if (m_Time > 0) {
                Instance.m_Timers.Add(this);
            }
        }


        // ================================================================================================================
        // Setter

        public virtual void Start_Timer(float time)
        {
            // A zero or negative time fires immediately without joining the pool.
            if (time <= 0) {
                Invoke();
            } else {
                // Restarting an active timer replaces the remaining time; the set keeps a single
                // entry.
                m_Time = time;
                Instance.m_Timers.Add(this);
            }
        }

        public virtual void Stop_Timer()
        {
            m_Time = 0;
            Instance.m_Timers.Remove(this);
        }


        // ================================================================================================================
        // Getter

        public virtual bool Is_Active()
        {
            return m_Time > 0;
        }


        // ================================================================================================================
        // Updating

        public virtual void UpdateTimer()
        {
            // Counts in fixed steps, so it pauses whenever FixedUpdate stops, for example with
            // Time.timeScale at 0.
            m_Time -= Time.fixedDeltaTime;

            if (m_Time <= 0) {
                Invoke();
            }
        }

        protected virtual void Invoke()
        {
            m_Time = 0;
            // Removed before the callback runs so the callback can start the timer again without
            // it being removed afterwards.
            Instance.m_Timers.Remove(this);
            m_Return_Method?.Invoke();
        }
    }
}
