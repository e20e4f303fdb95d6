/*
 * Offers resource delivery when the hovered object is a player-owned refinery and a harvester is
 * selected; a click sends the selection to that refinery. Returns null otherwise, leaving the
 * cursor to later entries.
 */
using UnityEngine;



public class Cursor_Deliver : Cursor_Implementation
{
    public override (Texture2D texture_2d, ClickCallback? callback_nullable)? Use_Cursor(Vector2 cursor_position, Identity identity, Collider2D collider)
    {
        if (identity != null && identity.TryGetComponent<Refinery_Logic>(out Refinery_Logic refinery_logic)
            && identity.TryGetComponent<Ownership>(out Ownership ownership) && ownership.Is_Player())
        {
            foreach (Identity unit in m_Unit_Selection.Get_Selected_Controllable_Units())
            {
                if (unit.TryGetComponent<Harvester_Logic>(out Harvester_Logic harvester_logic))
                {
                    if (harvester_logic.Can_Deliver(refinery_logic))
                    {
                        return (m_Cursors_Static.m_Deliver, () =>
                        {
                            Deliver_Resource(refinery_logic);
                        });
                    }
                    // Only the first selected harvester decides: if it cannot deliver, the
                    // impossible cursor is shown even when a later harvester could.
                    return (m_Cursors_Static.m_Impossible, ImpossibleAction);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Sends every selected controllable unit, passing the refinery component rather than its
    /// identity.
    /// </summary>
    protected virtual void Deliver_Resource(Refinery_Logic refinery_logic)
    {
        m_Unit_Commands.Deliver_Resource(m_Unit_Selection.Get_Selected_Controllable_Units(), refinery_logic);
    }
}
