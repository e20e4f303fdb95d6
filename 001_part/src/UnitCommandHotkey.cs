using System.Collections.Generic;
using SuperTiled2Unity;
using UnityEngine;



/// <summary>
/// Issues a command to all currently selected units.
/// </summary>
public class UnitCommandHotkey : IngameHotkey
{
    /// <summary>
    /// The command we issue.
    /// </summary>
    protected System.Action<IEnumerable<Identity>> m_Function;

    /// <summary>
    /// Unit selection module.
    /// </summary>
    protected UnitSelection m_Unit_Selection;



    /// <summary>
    /// Creates the hotkey.
    /// </summary>
    public UnitCommandHotkey( SuperMap superMap, KeyCode keyName, System.Action<IEnumerable<Identity>> function )
    {
        // Bound to the SuperMap given here, not the active one, so each map needs its own hotkey
        // instance.
        m_Unit_Selection = SuperMap_Controller.Get( superMap ).Get_UnitSelection();
        m_Key_Code = keyName;
        m_Function = function;
    }



    public override void OnKeyPressed_Ingame()
    {
        // Only controllable units are passed. The command must cope with an empty selection.
        m_Function( m_Unit_Selection.Get_Selected_Controllable_Units() );
    }
}
