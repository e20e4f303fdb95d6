/*
 * Shows a unit's minimap dot, coloured by its owning faction. The dot is hidden unless the player
 * owns the unit or fog-of-war detection reports it seen, and a death notice removes it through
 * GUID_Manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class MinimapIcon : MonoBehaviour {
    [SerializeField]
    protected List<Color> m_Colors;
    protected Fog_Of_War_Detected m_Fog_Of_War_Detected;
    protected Ownership m_Ownership;
    protected SpriteRenderer m_SpriteRenderer;

    /// <summary>
    /// These are default colours, indexed by the faction's enum value; a list serialized on the
    /// component replaces them.
    /// </summary>
    public MinimapIcon() {
        List<Color> colors = new List<Color>();
        colors.Add(Color.green);
        colors.Add(Color.blue);
        colors.Add(Color.red);
        m_Colors = colors;
    }

    protected virtual void Awake() {
        // Expects the icon two levels below a root whose children include the Ownership, with
        // Fog_Of_War_Detected on that same object.
        m_Ownership = transform.parent.transform.parent.GetComponentInChildren<Ownership>();
        m_Fog_Of_War_Detected = m_Ownership.GetComponent<Fog_Of_War_Detected>();
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
    }

    protected virtual void On_Fog_Of_War_Change() {
        Update_Sprite_Renderer();
    }

    protected virtual void On_Ownership_Change(Ownership.Faction owner) {
        m_SpriteRenderer.color = m_Colors[(int) owner];
        Update_Sprite_Renderer();
    }

    protected virtual void On_Death(bool silent) {
        GUID_Manager.Destroy_Serialized(this);
    }

    protected virtual void Update_Sprite_Renderer() {
        m_SpriteRenderer.enabled = m_Ownership.Is_Player() || m_Fog_Of_War_Detected.Is_Fog_Of_War_Detected();
    }
}
