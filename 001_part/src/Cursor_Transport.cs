using UnityEngine;

/// <summary>
/// Boarding: over a transporter the player commands that a selected unit can board, a click sends
/// the selection aboard.
/// </summary>
public class Cursor_Transport : Cursor_Implementation
{
    public override (Texture2D, ClickCallback)? Use_Cursor(Vector2 cursor_position, Identity identity, Collider2D collider)
    {
        if (identity == null || !identity.TryGetComponent<Transporter>(out Transporter transporter) || !transporter.Is_User_Controlled())
        {
            return null;
        }

        foreach (Identity unit in m_Unit_Selection.Get_Selected_Controllable_Units())
        {
            if (transporter.Can_Board(unit))
            {
                return (m_Cursors_Static.m_Transport, () =>
                {
                    m_Unit_Commands.Board_Transporter(m_Unit_Selection.Get_Selected_Controllable_Units(), transporter);
                });
            }
        }
        return null;
    }
}
