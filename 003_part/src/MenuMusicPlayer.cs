using UnityEngine;

/* MenuMusicPlayer is used on a GameObject with an AudioSource component
 * The AudioSource plays the music included on the menus.
 * The AudioSource is added as a child of Variables_Save.
 * Variables_Save persists for the entire game instance, so the music is not stopped.
 */
public class MenuMusicPlayer : MonoBehaviour
{
    protected AudioSource m_AudioSource;
    protected virtual void Awake()
    {
        m_AudioSource = GetComponent<AudioSource>();
    }
    public static MenuMusicPlayer Get()
    {
        return Variables_Save.Get_Variables_Save().GetComponentInChildren<MenuMusicPlayer>();
    }
    public virtual void Play()
    {
        m_AudioSource.Play();
    }
    /// <summary>
    /// Skips a null clip, or the same clip already playing, so moving between menus keeps the music
    /// going instead of restarting it.
    /// </summary>
    public virtual void Play(AudioClip audio_clip)
    {
        if (audio_clip == null || (m_AudioSource.isPlaying && m_AudioSource.clip == audio_clip))
        {
            return;
        }
        // Mute is refreshed only when a new clip starts; Play() without a clip keeps the old mute
        // state.
        m_AudioSource.mute = Audio_Preferences.Get_Audio_Preferences().Mute_Music();
        m_AudioSource.clip = audio_clip;
        m_AudioSource.timeSamples = 0;
        m_AudioSource.Play();
    }
    public virtual void Pause()
    {
        m_AudioSource.Pause();
    }
    public virtual void Stop()
    {
        m_AudioSource.Stop();
    }
}
