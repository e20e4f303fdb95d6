using UnityEngine;

/// <summary>
/// Repair: over a damaged own unit that a selected unit can repair, a click sends the repairers.
/// </summary>
public class Cursor_Repair : Cursor_Implementation
{
    public override (Texture2D, ClickCallback)? Use_Cursor(Vector2 cursor_position, Identity identity, Collider2D collider)
    {
        if (identity == null)
        {
            return null;
        }

        foreach (Identity unit in m_Unit_Selection.Get_Selected_Controllable_Units())
        {
            if (unit.TryGetComponent<Repair>(out Repair repair) && repair.Can_Repair(identity))
            {
                return (m_Cursors_Static.m_Repair, () =>
                {
                    m_Unit_Commands.RepairTarget(m_Unit_Selection.Get_Selected_Controllable_Units(), identity);
                });
            }
        }
        return null;
    }
}
