/*
 * Plays the AudioSource on this object after applying 3D distance settings.
 */
using UnityEngine;

/// <summary>
/// Play the attached AudioSource.
/// </summary>
public class Trigger_Action_Sound : Trigger_Action
{
    //--------------------------------------------------------------------------------------------

    public override void Action(GameObject caller)
    {
        AudioSource audioSource = GetComponent<AudioSource>();

        // Distance settings are applied before Play, so the sound starts with them.
        Sound3DController.Set_AudioSource_Distance(audioSource);

        audioSource.Play();
    }
}
