using UnityEngine;

/// <summary>
/// Portals: over an open entrance to another map, a click sends the selected units that can follow
/// patrol points through it.
/// </summary>
public class Cursor_SuperMap_Exit : Cursor_Implementation
{
    public override (Texture2D, ClickCallback)? Use_Cursor(Vector2 cursor_position, Identity identity, Collider2D collider)
    {
        if (identity == null)
        {
            return null;
        }

        Patrol_Point_SuperMap_Exit exit = identity.transform.parent.GetComponentInChildren<Patrol_Point_SuperMap_Exit>();
        if (exit == null || !exit.Is_Active() || !exit.Is_Entrance() || !exit.Has_Exit())
        {
            return null;
        }

        foreach (Identity unit in m_Unit_Selection.Get_Selected_Controllable_Units())
        {
            if (unit.GetComponent<Patrol_Point_Processor>() != null)
            {
                return (m_Cursors_Static.m_SuperMap_Exit, () =>
                {
                    m_Unit_Commands.Move_To_SuperMap_Exit(m_Unit_Selection.Get_Selected_Controllable_Units(), exit);
                });
            }
        }
        return null;
    }
}
