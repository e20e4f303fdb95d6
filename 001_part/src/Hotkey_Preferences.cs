/*
 * Holds the game's key bindings as public KeyCode fields whose defaults the Unity inspector can
 * override, and which selection and order code reads with Input.GetKey. The static lookup finds
 * the one instance among the object returned by Variables_Save.Get_Variables_Save() and its
 * children. Several bindings share a key by default: walk queue and append-to-selection both use
 * left shift, and selection-group set and attack-position both use left control.
 */
using UnityEngine;

public class Hotkey_Preferences : MonoBehaviour
{
    /// <summary>
    /// Returns null instead of throwing when Variables_Save.Get_Variables_Save() yields null, so
    /// callers that cache the result must handle a missing preferences object.
    /// </summary>
    public static Hotkey_Preferences Get_Hotkey_Preferences()
    {
        if (Variables_Save.Get_Variables_Save() == null)
        {
            return null;
        }

        return Variables_Save.Get_Variables_Save().GetComponentInChildren<Hotkey_Preferences>();
    }

    public KeyCode m_KeyCode_Stop = KeyCode.X;
    public KeyCode m_KeyCode_Disperse = KeyCode.Z;

    public KeyCode m_KeyCode_Disband = KeyCode.T;
    public KeyCode m_KeyCode_Unboard = KeyCode.H;

    public KeyCode m_KeyCode_Formation_Dice = KeyCode.U;
    public KeyCode m_KeyCode_Formation_Box = KeyCode.I;
    public KeyCode m_KeyCode_Formation_Rectangle = KeyCode.O;
    public KeyCode m_KeyCode_Formation_Wedge = KeyCode.P;

    /// <summary>
    /// Start of the number keys used for selection groups; the default is the top-row 1 key.
    /// </summary>
    public KeyCode m_KeyCode_Selection_Group_Start = KeyCode.Alpha1;

    [Tooltip("Important: You must remove Unity hotkeys that bind do the same key combination,\n" +
             "            for example Ctrl+1) for this to work!")]
    public KeyCode m_KeyCode_Selection_Group_Set = KeyCode.LeftControl;

    public KeyCode m_KeyCode_Walk_Queue = KeyCode.LeftShift;
    /// <summary>
    /// Shares LeftShift with m_KeyCode_Walk_Queue, so one held shift makes Input.GetKey true for
    /// both bindings at once.
    /// </summary>
    public KeyCode m_KeyCode_Append_To_Selection = KeyCode.LeftShift;

    /// <summary>
    /// Shares LeftControl with m_KeyCode_Selection_Group_Set by default.
    /// </summary>
    public KeyCode m_KeyCode_Attack_Position = KeyCode.LeftControl;

    public KeyCode m_KeyCode_Health = KeyCode.Tab;
    public KeyCode m_KeyCode_IngameMenu = KeyCode.Escape;
    public KeyCode m_KeyCode_ShowMenuBar = KeyCode.Plus;
    public KeyCode m_KeyCode_FogOfWar = KeyCode.F1;
    public KeyCode m_KeyCode_MuteMusic = KeyCode.F2;
    public KeyCode m_KeyCode_CheatHealth = KeyCode.F3;
    public KeyCode m_KeyCode_GameSpeed = KeyCode.F5;
    public KeyCode m_KeyCode_Quicksave = KeyCode.F6;
    public KeyCode m_KeyCode_Quickload = KeyCode.F7;
    public KeyCode m_KeyCode_QuickRestart = KeyCode.Period;
    public KeyCode m_KeyCode_Screenshot_Map = KeyCode.F8;
    public KeyCode m_KeyCode_Screenshot = KeyCode.F9;
    public KeyCode m_KeyCode_Victory = KeyCode.F11;
    public KeyCode m_KeyCode_Defeat = KeyCode.F12;
    public KeyCode m_KeyCode_CameraWorldViewHotkey = KeyCode.Space;
    public KeyCode m_KeyCode_Toggle_Full_Screen = KeyCode.Return;
    public KeyCode m_KeyCode_Toggle_FPS_Counter = KeyCode.K;
}
