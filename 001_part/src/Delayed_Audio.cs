/*
 * Plays the sibling AudioSource once, a tenth of a second after the serialized start, with its
 * range tied to the camera and a slightly lowered random pitch. It then removes this component.
 */
using UnityEngine;

public class Delayed_Audio : JsonSerializedMonoBehaviour {
    [SerializeField]
    [ReadOnly]
    protected SerializableTimerController.SerializableTimer m_Timer;
    protected AudioSource m_AudioSource;

    protected virtual void Awake() {
        m_AudioSource = GetComponent<AudioSource>();
    }

    protected override void Init_Timers() {
        m_Timer.Init_Timer(Play_Audio);
    }

    protected override void Start_Serialized() {
        base.Start_Serialized();
        m_Timer.Start_Timer(.1F);
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        m_Timer.Stop_Timer();
    }

    protected virtual void Play_Audio() {
        Sound3DController.Set_AudioSource_Distance(m_AudioSource);
        // The new pitch lies between half a unit below the current pitch and the current pitch, so
        // a pitch of 1 becomes a value from 0.5 to 1.
        m_AudioSource.pitch = RandomRange.GetRandom(m_AudioSource.pitch - .5F, m_AudioSource.pitch);
        m_AudioSource.timeSamples = 0;
        m_AudioSource.Play();
        Destroy(this);
    }
}
