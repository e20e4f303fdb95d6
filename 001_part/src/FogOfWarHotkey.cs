/*
 * On each press, reads the current fog-of-war visibility and sets it to the opposite value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class FogOfWarHotkey : Hotkey
{
    public FogOfWarHotkey(KeyCode keyName)
    {
        m_Key_Code = keyName;
    }

    public override void OnKeyPressed()
    {
        Fog_Of_War_Manager_Texture.Set_Fog_Of_War_Visibility(!Fog_Of_War_Manager_Texture.Is_Fog_Of_War_Visible());
    }
}
