/*
 * Handles a numbered unit selection group. A press selects group m_Group and passes whether the
 * group-set key from hotkey preferences is held. A double press centers the active map's camera on
 * the selected controllable units.
 */
using UnityEngine;

public class UnitSelectionGroupHotkey : IngameHotkey
{
    protected int m_Group;
    protected Hotkey_Preferences m_Hotkey_Preferences;
    protected UnitSelectionGroups m_Unit_Selection_Groups;



    public UnitSelectionGroupHotkey( KeyCode keyName, int group )
    {
        m_Key_Code = keyName;
        m_Group = group;

        m_Hotkey_Preferences = Hotkey_Preferences.Get_Hotkey_Preferences();
        m_Unit_Selection_Groups = Object.FindObjectOfType<UnitSelectionGroups>();
    }



    public override void OnKeyPressed_Ingame()
    {
        m_Unit_Selection_Groups.SelectUnitGroup( m_Group, Input.GetKey( m_Hotkey_Preferences.m_KeyCode_Selection_Group_Set ) );
    }

    /// <summary>
    /// Hotkey.Update calls OnKeyPressed before the double-press check, so the group is already
    /// selected when the camera centers on it.
    /// </summary>
    public override void OnKeyDoublePressed_Ingame()
    {
        var super_map = SuperMap_Controller.Get( SuperMap_Selector.Get_Active_SuperMap() );
        var camera_center = super_map.Get_Camera_Controller().GetComponent<Camera_Center>();
        camera_center.Center_Objects( super_map.Get_UnitSelection().Get_Selected_Controllable_Units() );
    }
}
