/// <summary>
/// Toggle the ingame menu.
/// </summary>
public class IngameMenuHotkey : Hotkey
{
    /// <summary>
    /// Creates the hotkey.
    /// </summary>
    public IngameMenuHotkey( UnityEngine.KeyCode keyName )
    {
        m_Key_Code = keyName;
    }



    /// <summary>
    /// The save and load screens swallow this key. With the pause menu open it closes the menus;
    /// otherwise it opens the pause menu. It derives from Hotkey, not IngameHotkey, so it still
    /// works while a menu is active.
    /// </summary>
    public override void OnKeyPressed()
    {
        if( IngameMenuController.Is_Save_Opened() || IngameMenuController.Is_Load_Opened() )
        {
            return;
        }
        else if( IngameMenuController.Is_Pause_Opened() )
        {
            IngameMenuController.Close_Menus();
        }
        else
        {
            IngameMenuController.Open_Pause_Menu();
        }
    }
}
