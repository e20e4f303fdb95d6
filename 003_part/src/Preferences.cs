/*
 * Holds audio, game and video settings as components under the persistent Variables_Save object,
 * each reached through its own static getter that searches that object's children.
 */
using UnityEngine;

public class Audio_Preferences : MonoBehaviour
{
    [SerializeField]
    protected bool m_Mute_Music;
    public static Audio_Preferences Get_Audio_Preferences()
    {
        return Variables_Save.Get_Variables_Save().GetComponentInChildren<Audio_Preferences>();
    }
    public virtual bool Mute_Music()
    {
        return m_Mute_Music;
    }
    /// <summary>
    /// Menu music picks this up only when MenuMusicPlayer.Play is next given a clip it is not
    /// already playing.
    /// </summary>
    public virtual void Set_Mute_Music(bool mute_music)
    {
        m_Mute_Music = mute_music;
    }
}

public class Game_Preferences : JsonSerializedMonoBehaviour
{ 
    public Difficulty m_Difficulty;
    public static Game_Preferences Get_Game_Preferences()
    {
        return Variables_Save.Get_Variables_Save().GetComponentInChildren<Game_Preferences>();
    }
}

public class Video_Preferences : MonoBehaviour
{
    public CursorMode m_Cursor_Mode;
    public static Video_Preferences Get_Video_Preferences()
    {
        return Variables_Save.Get_Variables_Save().GetComponentInChildren<Video_Preferences>();
    }
}
