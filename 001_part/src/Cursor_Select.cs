using UnityEngine;

/// <summary>
/// A click on a unit selects it: an own unit joins or replaces the selection, a unit of another side
/// that the player can see is shown alone and takes no orders unless it is mind controlled.
/// </summary>
public class Cursor_Select : Cursor_Implementation
{
    public override (Texture2D, ClickCallback)? Use_Cursor(Vector2 cursor_position, Identity identity, Collider2D collider)
    {
        if (identity == null || !identity.TryGetComponent<Ownership>(out Ownership ownership))
        {
            return null;
        }

        if (ownership.Is_Player())
        {
            return (m_Cursors_Static.m_Selectable, () =>
            {
                m_Unit_Selection.Append_Or_Replace_Selection(new Identity[] { identity });
            });
        }

        if (identity.GetComponent<Fog_Of_War_Detected>().Is_Fog_Of_War_Detected())
        {
            return (m_Cursors_Static.m_Selectable, () =>
            {
                m_Unit_Selection.Select_Enemy_Unit(identity);
            });
        }
        return null;
    }
}
