/*
 * Uncovers a rectangle of fog every physics step at the object's position plus an offset, through
 * the discovery box child of the fog manager found in Awake.
 */
using UnityEngine;

public class Fog_Of_War_Discoverer_Box : Fog_Of_War_Discoverer {
    [SerializeField] protected Vector2 m_Size;
    [SerializeField] protected Vector3 m_Offset;
    [Tooltip("This is the number of pixels of the FoW texture at the border of the discovered box.")]
    [SerializeField] protected int m_Border_Size = 6;

    protected Fog_Of_War_Discovery_Box m_Fog_Of_War_Discovery_Box;

    /// <summary>
    /// Stores the values that the next FixedUpdate uses; the Vector2 offset is widened to a Vector3
    /// with z set to zero.
    /// </summary>
    public override void Set_Size(Vector2 size, Vector2 offset, int border_size) {
        m_Size = size;
        m_Offset = offset;
        m_Border_Size = border_size;
    }

    protected override void Awake() {
        base.Awake();

        m_Fog_Of_War_Discovery_Box = m_Fog_Of_War_Manager_Logic?.GetComponentInChildren<Fog_Of_War_Discovery_Box>();
    }

    protected virtual void FixedUpdate() {
        if (SerializedMonoBehaviour.m_IsDeserializing) { return ; } // Do not optimize via `Awake` or `OnEnable`, because it's needed here.
        m_Fog_Of_War_Discovery_Box.Discover_Box(transform.position + m_Offset, m_Size, m_Border_Size);
    }
}
