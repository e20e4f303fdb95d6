/*
 * Shows the move cursor when the selection can walk to the pointer, and a click moves the
 * selection there, queued while the walk-queue key is held. If units are selected but the spot is
 * not walkable, it shows the impossible cursor. With nothing selected it returns null.
 */
using System.Linq;
using UnityEngine;



public class Cursor_Move : Cursor_Implementation
{
    public override (Texture2D texture_2d, ClickCallback? callback_nullable)? Use_Cursor(Vector2 cursor_position, Identity identity, Collider2D collider)
    {
        if (Movement.Is_Walkable(cursor_position, m_Unit_Selection.Get_Selected_Controllable_Units()))
        {
            return (m_Cursors_Static.m_Move, () =>
            {
                Move_Units(cursor_position);
            });
        }
        if (m_Unit_Selection.Get_Selected_Controllable_Units().Any())
        {
            return (m_Cursors_Static.m_Impossible, ImpossibleAction);
        }
        return null;
    }

    protected virtual void Move_Units(Vector2 cursor_position)
    {
        m_Unit_Commands.MoveUnits(m_Unit_Selection.Get_Selected_Controllable_Units(),
            cursor_position, Input.GetKey(m_Hotkey_Preferences.m_KeyCode_Walk_Queue), false);
    }
}
