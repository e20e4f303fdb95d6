/*
 * Lets callers trigger a conversion-order voice line for a group of identities: a static entry
 * asks Try_Get_Sound_Logic for a Sound_Logic and plays its configured conversion clips.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sound_Conversion : Sound_Logic
{
    #region Fields

    [Tooltip("One of these sounds is played when the harvester is tasked to gather a resource.")]
    [SerializeField] protected List<Sound_Assignments.AudioClipsItem> m_Conversion_Sounds;

    #endregion

    protected virtual void Play_Sound_Conversion_Order() => Play_VoiceSound(true, m_Conversion_Sounds);

    public static void Play_Sound_Order_Convert(IEnumerable<Identity> identities)
    {
        if (Try_Get_Sound_Logic(identities, out Sound_Logic sound_Logic)) ((Sound_Conversion)sound_Logic).Play_Sound_Conversion_Order();
    }
}
