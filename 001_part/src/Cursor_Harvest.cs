// ReSharper disable RedundantUsingDirective
using UnityEngine;
using UnityEngine.Assertions; // Needed for children.



/// <summary>
/// Works from the raycast collider instead of the identity, and tests Is_Discovered on the collider
/// position instead of Fog_Of_War_Detected.
/// </summary>
public class Cursor_Harvest : Cursor_Implementation
{
    /// <summary>
    /// Returns null when there is no discovered resource under the cursor or no harvester in the
    /// selection; non-harvester units are skipped.
    /// </summary>
    public override (Texture2D texture_2d, ClickCallback? callback_nullable)? Use_Cursor(Vector2 cursor_position, Identity identity, Collider2D collider)
    {
        // Mind the weird case where a Harvester collider might overlap a Resource collider. Collider and hitpoints must correspond.
        if (collider != null && collider.TryGetComponent<Resource_Logic>(out Resource_Logic resource_logic)
            && m_Fog_Of_War_Manager_Logic.Is_Discovered(collider.transform.position))
        {
            foreach (Identity unit in m_Unit_Selection.Get_Selected_Controllable_Units())
            {
                if (unit.TryGetComponent<Harvester_Logic>(out Harvester_Logic harvester_logic))
                {
                    if (harvester_logic.Can_Harvest(resource_logic))
                    {
                        return (m_Cursors_Static.m_Harvest, () =>
                        {
                            Harvest_Resource(resource_logic);
                        });
                    }
                    // Only the first selected harvester decides; its refusal shows the impossible
                    // cursor even if a later harvester could harvest.
                    return (m_Cursors_Static.m_Impossible, ImpossibleAction);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Sends the whole selection, passing the Resource_Logic found on the collider.
    /// </summary>
    protected virtual void Harvest_Resource(Resource_Logic resource_logic)
    {
        m_Unit_Commands.Harvest_Resource(m_Unit_Selection.Get_Selected_Controllable_Units(), resource_logic);
    }
}
