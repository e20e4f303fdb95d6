/*
 * Shows the convert cursor when at least one selected unit can convert the hovered identity, and a
 * click orders the selection to convert it. Returns null unless the identity is detected and
 * controlled by an opponent, so later cursors in Setter's list take over.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events; // Needed for children.



public class Cursor_Convert : Cursor_Implementation
{
    public override (Texture2D texture_2d, ClickCallback? callback_nullable)? Use_Cursor(Vector2 cursor_position, Identity identity, Collider2D collider)
    {
        // Short-circuit order matters: the null check guards the lookups, and Ownership must exist
        // before Is_Controlled_By_Opponent is called.
        if (identity == null || !identity.TryGetComponent<Ownership>(out Ownership ownership) || !ownership.Is_Controlled_By_Opponent()
            || !identity.GetComponent<Fog_Of_War_Detected>().Is_Fog_Of_War_Detected())
        {
            return null;
        }

        foreach (Identity unit in m_Unit_Selection.Get_Selected_Controllable_Units())
        {
            if (unit.TryGetComponent<Conversion>(out Conversion conversion) && conversion.Can_Convert(identity))
            {
                return (m_Cursors_Static.m_Convert, () =>
                {
                    Convert_Target(identity);
                });
            }
        }
        return null;
    }

    /// <summary>
    /// Passes the whole current selection, not only the unit that passed Can_Convert.
    /// </summary>
    protected virtual void Convert_Target(Identity identity)
    {
        m_Unit_Commands.ConvertTarget(m_Unit_Selection.Get_Selected_Controllable_Units(), identity);
    }
}
