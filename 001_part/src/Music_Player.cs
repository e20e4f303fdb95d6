/*
 * Plays the level's clip list in a loop on its AudioSource and stops the menu music when the level
 * starts. The current index is serialized, so a loaded game plays the saved track again from its
 * beginning. LateUpdate moves to the next clip whenever the source stops playing, and Toggle flips
 * the shared mute preference.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;



public class Music_Player : JsonSerializedMonoBehaviour
{
    // ================================================================================================================
    // Serialized Attributes

    [SerializeField] protected List<AudioClip> m_Clips;
    /// <summary>
    /// Index into m_Clips of the current track.
    /// </summary>
    [SerializeField] protected int m_Clip_Index;


    // ================================================================================================================
    // Other Attributes

    protected AudioSource m_AudioSource;
    protected Audio_Preferences m_Audio_Preferences;


    // ================================================================================================================
    // Monobehaviour methods

    protected virtual void Awake()
    {
        m_AudioSource = GetComponent<AudioSource>();
        m_Audio_Preferences = Audio_Preferences.Get_Audio_Preferences();
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();

        MenuMusicPlayer.Get().Stop();
        // A muted source keeps playing, so the tracks still advance while the music is muted.
        m_AudioSource.mute = m_Audio_Preferences.Mute_Music();
        Play(m_Clip_Index);
    }

    /// <summary>
    /// A loaded game skips Start_Serialized, so the saved track starts here.
    /// </summary>
    public override void OnDeserialized()
    {
        base.OnDeserialized();
        Start_Serialized();
    }


    protected virtual void LateUpdate()
    {
        if (!m_IsDeserializing && !m_AudioSource.isPlaying) {
            // Wraps after the last clip: with 3 clips, index 2 becomes (2 + 1) % 3 = 0. An empty
            // list makes this a division by zero.
            Play((m_Clip_Index + 1) % m_Clips.Count);
        }
    }


    // ================================================================================================================
    // Audio

    public virtual void Toggle()
    {
        // The flipped mute flag is both stored and applied.
        bool mute = !m_Audio_Preferences.Mute_Music();
        m_Audio_Preferences.Set_Mute_Music(mute);
        m_AudioSource.mute = mute;
    }

    protected virtual void Play(int index)
    {
        m_Clip_Index = index;
        m_AudioSource.clip = m_Clips[m_Clip_Index];
        // Starts the clip from its first sample.
        m_AudioSource.timeSamples = 0;
        m_AudioSource.Play();
    }
}
