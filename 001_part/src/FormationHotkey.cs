/*
 * On an in-game key press, puts the selected controllable units that are moving into a formation
 * of the configured type. If those units already share a formation of the same type, it is emptied
 * and passed to CreateFormation. It is then deleted. Any moving unit that ends up outside the new
 * formation is disbanded. The selection and formation manager are looked up once, from the map's
 * controller, at construction.
 */
using System;
using System.Collections.Generic;
using SuperTiled2Unity;
using UnityEngine;



public class FormationHotkey : IngameHotkey
{
    protected Type m_Formation_Type;
    protected UnitSelection m_Unit_Selection;
    protected FormationManager m_Formation_Manager;

    public FormationHotkey(SuperMap superMap, KeyCode keyName, Type formation_type) : base()
    {
        m_Key_Code = keyName;
        m_Formation_Type = formation_type;
        m_Unit_Selection = SuperMap_Controller.Get(superMap).Get_UnitSelection().GetComponent<UnitSelection>();
        m_Formation_Manager = SuperMap_Controller.Get(superMap).GetComponentInChildren<FormationManager>();
    }

    public override void OnKeyPressed_Ingame()
    {
        List<Movement> moving_units = UnitCommands.Get_Moving_Units(m_Unit_Selection.Get_Selected_Controllable_Units());

        Formation existing_formation = m_Formation_Manager.GetFormation(moving_units);
        if(existing_formation != null)
        {
            if(existing_formation.GetType() == m_Formation_Type)
            {
                // Unassign all units, changing an order formation should create a single formation
                existing_formation.UnassignAllUnits();
            }
            else
            {
                // A formation of a different type is neither passed on nor deleted here; its
                // moving units leave it through DisbandUnits below.
                existing_formation = null;
            }
        }

        Formation new_formation = null;
        // With one moving unit or none, no formation is created and new_formation stays null.
        if(moving_units.Count > 1)
        {
            new_formation = m_Formation_Manager.CreateFormation(moving_units, m_Formation_Type, existing_formation);
        }

        // delete old formation
        if(existing_formation != null)
        {
            // Deletion comes after CreateFormation, so the old formation can still be handed over
            // as its predecessor.
            existing_formation.DeleteFormation();
        }

        List<Movement> list_needs_to_leave_formation = new List<Movement>();
        foreach(Movement movement in moving_units)
        {
            // A unit already outside any formation matches a null new_formation and is skipped.
            if(movement.m_Formation.Get() != new_formation)
            {
                list_needs_to_leave_formation.Add(movement);
            }
        }
        m_Formation_Manager.DisbandUnits(list_needs_to_leave_formation);
    }
}
