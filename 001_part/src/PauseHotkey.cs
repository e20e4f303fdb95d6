/*
 * Hotkey bound to a given key code that toggles pause through GameSpeedHotkey.
 */
using UnityEngine;

public class PauseHotkey : Hotkey
{
    public PauseHotkey(KeyCode keyName)
    {
        m_Key_Code = keyName;
    }

    public override void OnKeyPressed()
    {
        GameSpeedHotkey.Toggle_Pause();
    }
}
