/*
 * Trigger event that plays a "Hack" animation and sound on a sibling object, then runs its action.
 */
using UnityEngine;

public class Trigger_Event_Computer_Hacked : Trigger_Event
{
    protected Animator m_Animator;
    protected AudioSource m_AudioSource;

    //--------------------------------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();

        // The Animator is looked up among the parent's children, and the AudioSource must sit on
        // the Animator's own object.
        m_Animator = transform.parent.GetComponentInChildren<Animator>();
        m_AudioSource = m_Animator.GetComponent<AudioSource>();
    }

    //--------------------------------------------------------------------------------

    public virtual void Hack_Computer()
    {
        if (enabled == false)
        {
            return;
        }

        // Disabling first makes the hack fire once, because later calls return at the enabled
        // check.
        enabled = false;

        m_Animator.SetTrigger("Hack");

        Sound3DController.Set_AudioSource_Distance(m_AudioSource);
        // Resets playback to the start of the clip before playing it.
        m_AudioSource.timeSamples = 0;
        m_AudioSource.Play();

        Action();
    }
}
