/// <summary>
/// Toggle to the next SuperMap.
/// </summary>
public class SuperMap_Selector_Hotkey : IngameHotkey
{
    /// <summary>
    /// Creates the hotkey.
    /// </summary>
    public SuperMap_Selector_Hotkey( UnityEngine.KeyCode keyName )
    {
        m_Key_Code = keyName;
    }



    public override void OnKeyPressed_Ingame()
    {
        // Like every IngameHotkey, this is blocked while a menu is open.
        SuperMap_Selector.Select_Next_SuperMap();
    }
}
