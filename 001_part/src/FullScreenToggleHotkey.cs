using UnityEngine;

/// <summary>
/// Toggle fullscreen.
/// </summary>
public class FullScreenToggleHotkey : Hotkey
{
    /// <summary>
    /// Creates the hotkey.
    /// </summary>
    public FullScreenToggleHotkey( KeyCode keyName )
    {
        m_Key_Code = keyName;
    }



    public override void OnKeyPressed()
    {
        // This is not an IngameHotkey, so the toggle also works while a menu is open.
        Screen.fullScreen = !Screen.fullScreen;
    }
}
