/*
 * Uncovers fog of war over a collider's area. It sizes the Fog_Of_War_Discoverer on that
 * collider's object and then enables it.
 */
using UnityEngine;

/// <summary>
/// This will discover the fog of war in the area of the specified collider.
/// </summary>
public class Trigger_Action_Reveal : Trigger_Action
{
    [Tooltip("This is the number of pixels of the FoW texture at the border of the discovered box.")]
    [SerializeField, ReadOnly]
    protected int m_Border_Size = 6;

    [SerializeField, ReadOnly]
    protected Serialized_Collider2D_Reference m_Collider2D = null;

    //--------------------------------------------------------------------------------------------
    
    public override void Action(GameObject caller)
    {
        // Without an assigned collider the action does nothing.
        if (!m_Collider2D.Has())
        {
            return;
        }

        Fog_Of_War_Discoverer fog_of_war_discoverer = m_Collider2D.Get().gameObject.GetComponent<Fog_Of_War_Discoverer>();
        // Passes the collider's world-space bounds size, its local offset, and the border width in
        // texture pixels (6 by default).
        fog_of_war_discoverer.Set_Size(m_Collider2D.Get().bounds.size, m_Collider2D.Get().offset, m_Border_Size);
        // Enabling comes after sizing, so the discoverer starts with the new area.
        fog_of_war_discoverer.enabled = true;
    }

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();

        if (m_Collider2D.Has())
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawLine(transform.position, m_Collider2D.Get().transform.position);
        }
    }
}
