using UnityEngine;

/// <summary>
/// Hotkey to mute the background music.
/// </summary>
public class MuteMusicHotkey : Hotkey
{
    /// <summary>
    /// The music player we use.
    /// </summary>
    protected Music_Player m_Music_Player;



    /// <summary>
    /// Creates the hotkey.
    /// </summary>
    public MuteMusicHotkey( KeyCode keyName )
    {
        m_Key_Code = keyName;

        // Looked up only once, and only among active objects, so the player must be active when
        // the hotkey is created.
        m_Music_Player = Object.FindObjectOfType<Music_Player>();
    }



    public override void OnKeyPressed()
    {
        m_Music_Player.Toggle();
    }
}
