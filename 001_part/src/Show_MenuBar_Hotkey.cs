/// <summary>
/// Toggle the ingame main UI.
/// </summary>
public class Show_MenuBar_Hotkey : IngameHotkey
{
    /// <summary>
    /// The hud controller we are toggling.
    /// </summary>
    protected MainUI_Controller m_MainUI_Controller = null;



    /// <summary>
    /// Creates the hotkey.
    /// </summary>
    public Show_MenuBar_Hotkey( UnityEngine.KeyCode keyName )
    {
        m_Key_Code = keyName;
        // Passing true finds the UI while it is inactive, so it can be shown again after being
        // hidden.
        m_MainUI_Controller = UnityEngine.Object.FindObjectOfType<MainUI_Controller>( true );
    }



    public override void OnKeyPressed_Ingame()
    {
        bool isVisible = m_MainUI_Controller.Is_Visible();

        m_MainUI_Controller.Set_Visible( !isVisible );
    }
}
