/*
 * Shows the hack cursor when a selected unit can hack the hovered, detected object that carries
 * Trigger_Event_Computer_Hacked, and a click orders the selection to hack it. Without such an
 * object it returns null.
 */
using SuperTiled2Unity;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events; // Needed for children.



public class Cursor_Hack_Computer : Cursor_Implementation
{
    public override (Texture2D texture_2d, ClickCallback? callback_nullable)? Use_Cursor(Vector2 cursor_position, Identity identity, Collider2D collider)
    {
        if (identity == null || !identity.GetComponent<Fog_Of_War_Detected>().Is_Fog_Of_War_Detected()
            || !identity.TryGetComponent<Trigger_Event_Computer_Hacked>(out Trigger_Event_Computer_Hacked computer))
        {
            return null;
        }

        foreach (Identity unit in m_Unit_Selection.Get_Selected_Controllable_Units())
        {
            if (unit.TryGetComponent<Hacker>(out Hacker hacker) && hacker.Can_Hack(identity))
            {
                return (m_Cursors_Static.m_Hack_Computer, () =>
                {
                    Hack_Computer(identity);
                });
            }
        }
        // Once a detected hackable object is hovered, this method always claims the cursor, so
        // with no capable hacker the impossible cursor blocks Select and Move behind it.
        return (m_Cursors_Static.m_Impossible, ImpossibleAction);
    }

    protected virtual void Hack_Computer(Identity identity)
    {
        m_Unit_Commands.Hack_Computer(m_Unit_Selection.Get_Selected_Controllable_Units(), identity);
    }
}
