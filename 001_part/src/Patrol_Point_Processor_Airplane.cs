#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

public class Patrol_Point_Processor_Airplane : Patrol_Point_Processor
{
    // Non Serializable Variables

    protected AudioSource m_Audio_Source;

    protected override void Awake()
    {
        base.Awake();

        m_Audio_Source = transform.parent.GetComponentInChildren<AudioSource>();
    }

    // Virtuals

    public override void Process_Patrol_Point()
    {
        // Base

        base.Process_Patrol_Point();

        // React

        if (m_Audio_Source == null)
        {
            return;
        }

        // An attached Destroy_Sound shows the source is already playing a one-shot sound, so it is
        // not started again.
        if (m_Audio_Source.GetComponent<Destroy_Sound>() != null)
        {
            return;
        }

        // The engine sound plays only for move orders, restarting from the beginning.
        if (m_Patrol_Point.Get() is Patrol_Point_Move)
        {
            Sound3DController.Set_AudioSource_Distance(m_Audio_Source);
            m_Audio_Source.timeSamples = 0;
            m_Audio_Source.Play();
            m_Audio_Source.gameObject.AddComponent<Destroy_Sound>().InitializeDestroy(m_Audio_Source, m_Audio_Source.GetComponent<SerializedGameObject>());
        }
    }
}
