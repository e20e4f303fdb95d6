using System.Collections.Generic;
using SuperTiled2Unity;
using UnityEngine;

/// <summary>
/// Builds the level's hotkeys with their keys from Hotkey_Preferences and checks them every frame:
/// the hotkeys of the whole game, and those that act on one map's selection (unit commands,
/// formations, the health cheat), of which only the viewed map's are checked. It also runs the
/// coroutines of hotkeys that need several frames.
/// </summary>
public class HotkeyManager : MonoBehaviour
{
    [Tooltip("This key pauses and resumes the game (Hotkey_Preferences has no key for it).")]
    [SerializeField]
    protected KeyCode m_KeyCode_Pause = KeyCode.Pause;

    [Tooltip("This key shows the next discovered map (Hotkey_Preferences has no key for it).")]
    [SerializeField]
    protected KeyCode m_KeyCode_Next_SuperMap = KeyCode.N;

    /// <summary>
    /// The selection groups, one for each number key.
    /// </summary>
    protected const int m_Selection_Groups = 10;

    protected List<Hotkey> m_Hotkeys = new List<Hotkey>();
    protected Dictionary<SuperMap, List<Hotkey>> m_SuperMap_Hotkeys = new Dictionary<SuperMap, List<Hotkey>>();

    //--------------------------------------------------------------------------------------------

    /// <summary>
    /// In Start, when every object the hotkeys look up has woken.
    /// </summary>
    protected virtual void Start()
    {
        Hotkey_Preferences keys = Hotkey_Preferences.Get_Hotkey_Preferences();

        m_Hotkeys.Add(new IngameMenuHotkey(keys.m_KeyCode_IngameMenu));
        m_Hotkeys.Add(new Show_MenuBar_Hotkey(keys.m_KeyCode_ShowMenuBar));
        m_Hotkeys.Add(new FogOfWarHotkey(keys.m_KeyCode_FogOfWar));
        m_Hotkeys.Add(new MuteMusicHotkey(keys.m_KeyCode_MuteMusic));
        m_Hotkeys.Add(new GameSpeedHotkey(keys.m_KeyCode_GameSpeed));
        m_Hotkeys.Add(new PauseHotkey(m_KeyCode_Pause));
        m_Hotkeys.Add(new QuickRestart(keys.m_KeyCode_QuickRestart));
        m_Hotkeys.Add(new QuicksaveHotkey(keys.m_KeyCode_Quicksave));
        m_Hotkeys.Add(new QuickloadHotkey(keys.m_KeyCode_Quickload));
        m_Hotkeys.Add(new ScreenshotMap_Hotkey(this, keys.m_KeyCode_Screenshot_Map));
        m_Hotkeys.Add(new ScreenshotHotkey(keys.m_KeyCode_Screenshot));
        m_Hotkeys.Add(new VictoryHotkey(keys.m_KeyCode_Victory, true));
        m_Hotkeys.Add(new VictoryHotkey(keys.m_KeyCode_Defeat, false));
        m_Hotkeys.Add(new FullScreenToggleHotkey(keys.m_KeyCode_Toggle_Full_Screen));
        m_Hotkeys.Add(new FPS_Counter_Hotkey(keys.m_KeyCode_Toggle_FPS_Counter));
        m_Hotkeys.Add(new SuperMap_Selector_Hotkey(m_KeyCode_Next_SuperMap));
        for (int group = 0; group < m_Selection_Groups; group++)
        {
            m_Hotkeys.Add(new UnitSelectionGroupHotkey(Get_Selection_Group_Key(keys.m_KeyCode_Selection_Group_Start, group), group));
        }

        foreach (SuperMap superMap in SuperMaps.Get_SuperMaps(gameObject.scene))
        {
            m_SuperMap_Hotkeys[superMap] = Create_SuperMap_Hotkeys(superMap, keys);
        }
    }

    /// <summary>
    /// Each map's own hotkeys, bound to its selection.
    /// </summary>
    protected virtual List<Hotkey> Create_SuperMap_Hotkeys(SuperMap superMap, Hotkey_Preferences keys)
    {
        UnitSelection unit_selection = SuperMap_Controller.Get(superMap).Get_UnitSelection();
        UnitCommands unit_commands = unit_selection.GetComponent<UnitCommands>();

        return new List<Hotkey>
        {
            new UnitCommandHotkey(superMap, keys.m_KeyCode_Stop, unit_commands.StopControllableUnits),
            new UnitCommandHotkey(superMap, keys.m_KeyCode_Disperse, unit_commands.DisperseUnits),
            new UnitCommandHotkey(superMap, keys.m_KeyCode_Disband, unit_commands.DisbandUnits),
            new UnitCommandHotkey(superMap, keys.m_KeyCode_Unboard, unit_commands.Unboard_Transporter),
            new FormationHotkey(superMap, keys.m_KeyCode_Formation_Dice, typeof(Formation_Dice)),
            new FormationHotkey(superMap, keys.m_KeyCode_Formation_Box, typeof(Formation_Box)),
            new FormationHotkey(superMap, keys.m_KeyCode_Formation_Rectangle, typeof(Formation_Rectangle)),
            new FormationHotkey(superMap, keys.m_KeyCode_Formation_Wedge, typeof(Formation_Wedge)),
            new CheatHealthHotkey(unit_selection, keys.m_KeyCode_CheatHealth),
        };
    }

    /// <summary>
    /// The start key plus the group, counted round the number keys: after Alpha9 comes Alpha0.
    /// </summary>
    protected virtual KeyCode Get_Selection_Group_Key(KeyCode start, int group)
    {
        return (KeyCode)((int)KeyCode.Alpha0 + ((int)start - (int)KeyCode.Alpha0 + group) % 10);
    }

    //--------------------------------------------------------------------------------------------

    protected virtual void Update()
    {
        foreach (Hotkey hotkey in m_Hotkeys)
        {
            hotkey.Update();
        }

        if (m_SuperMap_Hotkeys.TryGetValue(SuperMap_Selector.Get_Active_SuperMap(), out List<Hotkey> superMap_hotkeys))
        {
            foreach (Hotkey hotkey in superMap_hotkeys)
            {
                hotkey.Update();
            }
        }
    }
}
