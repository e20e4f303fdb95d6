/*
 * Plays engineer voice lines for capture, repair and hacking orders. Each static entry resolves
 * one sound logic from the selected identities and casts it to Sound_Engineer. It then calls a
 * virtual method that passes the matching clip list to Play_VoiceSound.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sound_Engineer : Sound_Logic {
    [Tooltip("One of these sounds is played when the engineer is tasked to capture a building.")]
    [SerializeField] protected List<Sound_Assignments.AudioClipsItem> m_Conversion_Sounds = default;
    [Tooltip("One of these sounds is played when the engineer is tasked to repair a building.")]
    [SerializeField] protected List<Sound_Assignments.AudioClipsItem> m_Repair_Sounds = default;
    [Tooltip("One of these sounds is played when a hacker is tasked to control a computer.")]
    [SerializeField] protected List<Sound_Assignments.AudioClipsItem> m_Hacking_Sounds = default;

    protected virtual void Play_Sound_Conversion_Order() => Play_VoiceSound (true, m_Conversion_Sounds);
    protected virtual void Play_Sound_Repair_Order() => Play_VoiceSound (true, m_Repair_Sounds);

    /// <summary>
    /// If no sound logic is found nothing plays, and a logic of another type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    public static void Play_Sound_Order_Convert (IEnumerable<Identity> identities) {
        if (Try_Get_Sound_Logic (identities, out Sound_Logic sound_Logic)) {
            ((Sound_Engineer) sound_Logic).Play_Sound_Conversion_Order();
        }
    }
    public static void Play_Sound_Order_Repair (IEnumerable<Identity> identities) {
        if (Try_Get_Sound_Logic (identities, out Sound_Logic sound_Logic)) {
            ((Sound_Engineer) sound_Logic).Play_Sound_Repair_Order();
        }
    }

    /// <summary>
    /// Hacking follows the same resolve-and-cast path, so the resolved logic must still be a
    /// Sound_Engineer.
    /// </summary>
    protected virtual void Play_Sound_Hacking_Order() => Play_VoiceSound (true, m_Hacking_Sounds);
    public static void Play_Sound_Order_Hacking (IEnumerable<Identity> identities) {
        if (Try_Get_Sound_Logic (identities, out Sound_Logic sound_Logic)) {
            ((Sound_Engineer) sound_Logic).Play_Sound_Hacking_Order();
        }
    }
}
