/*
 * Plays a bomb-order voice line by resolving a sound logic from the given identities and calling
 * the overridable instance method.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sound_Bomb_Placer : Sound_Logic {
    [Tooltip("One of these sounds is played when ordering this unit to bomb an enemy.")]
    [SerializeField] protected List<Sound_Assignments.AudioClipsItem> m_Bomb_Order = default;
    protected virtual void Play_Sound_Order_Bomb() => Play_VoiceSound (true, m_Bomb_Order);

    /// <summary>
    /// Nothing plays when no logic is found, and the cast requires the found logic to be a
    /// Sound_Bomb_Placer.
    /// </summary>
    public static void Play_Sound_Order_Bomb (IEnumerable<Identity> identities) {
        if (Try_Get_Sound_Logic (identities, out Sound_Logic sound_Logic)) {
            ((Sound_Bomb_Placer) sound_Logic).Play_Sound_Order_Bomb();
        }
    }
}
