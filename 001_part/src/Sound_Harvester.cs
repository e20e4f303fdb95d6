/*
 * Plays harvester voice lines for gather and deliver orders. A static entry takes the selected
 * identities, resolves one sound logic and casts it to Sound_Harvester. It then calls the virtual
 * method that hands its clip list to Play_VoiceSound.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sound_Harvester : Sound_Logic {
    [Tooltip("One of these sounds is played when the harvester is tasked to gather a resource.")]
    [SerializeField] protected List<Sound_Assignments.AudioClipsItem> m_Harvesting_Sounds = default;
    [Tooltip("One of these sounds is played when the harvester is tasked to deliver a resource at a refinery.")]
    [SerializeField] protected List<Sound_Assignments.AudioClipsItem> m_Delivery_Sounds = default;

    protected virtual void Play_Sound_Harvest_Order() => Play_VoiceSound (true, m_Harvesting_Sounds);
    protected virtual void Play_Sound_Deliver_Order() => Play_VoiceSound (true, m_Delivery_Sounds);

    /// <summary>
    /// Nothing plays when no logic is found, and a non-harvester logic makes the cast throw.
    /// </summary>
    public static void Play_Sound_Order_Harvest (IEnumerable<Identity> identities) {
        if (Try_Get_Sound_Logic (identities, out Sound_Logic sound_Logic)) {
            ((Sound_Harvester) sound_Logic).Play_Sound_Harvest_Order();
        }
    }
    /// <summary>
    /// Follows the same path as harvesting but uses the delivery clips.
    /// </summary>
    public static void Play_Sound_Order_Deliver (IEnumerable<Identity> identities) {
        if (Try_Get_Sound_Logic (identities, out Sound_Logic sound_Logic)) {
            ((Sound_Harvester) sound_Logic).Play_Sound_Deliver_Order();
        }
    }
}
