/*
 * On an in-game key press, looks up the Health component of each selected controllable unit and
 * re-initialises it with four times its max health and medium armor.
 */
using UnityEngine;
using SuperTiled2Unity;






public class CheatHealthHotkey : IngameHotkey
{
    protected UnitSelection m_Unit_Selection;

    public CheatHealthHotkey(UnitSelection unit_selection, KeyCode keyName)
    {
        m_Key_Code = keyName;
        m_Unit_Selection = unit_selection;
    }

    public override void OnKeyPressed_Ingame()
    {
        foreach (Identity identity in m_Unit_Selection.Get_Selected_Controllable_Units())
        {
            Health health;
            if (identity.TryGetComponent<Health>(out health))
            {
                // Init receives four times the current max; for example, a max of 100 passes 400.
                health.Init(health.Get_Max_Health() * 4, Health.ArmorClass.Medium);
            }
        }
    }
}
