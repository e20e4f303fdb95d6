/*
 * Uncovers a circle of fog each physics step, using an outer radius and a smaller inner radius;
 * the band between them is the border. Compute_Radius turns the world radii into squared
 * manager-local sizes and vertical diameter vectors, which FixedUpdate passes to the discovery
 * circle, so any radius change must go through Compute_Radius. Starting a landing halves the
 * radius, and stopping it restores the full radius.
 */
using UnityEngine;

public class Fog_Of_War_Discoverer_Circle : Fog_Of_War_Discoverer {
    [Tooltip("Total radius that the unit discovers.")]
    [SerializeField] protected float m_Radius_Outer = 1.04f;
    [Tooltip("This is the size of the inner radius relative to the outer radius.")]
    [SerializeField] protected float m_Radius_Inner_Relative = .67f;

    [SerializeField] protected Vector3 m_Offset;

    [SerializeField][ReadOnly] protected float m_Local_Radius_Outer_Square;
    [SerializeField][ReadOnly] protected float m_Local_Radius_Inner_Square;
    [SerializeField][ReadOnly] protected Vector3 m_Vec_Diameter_Outer;
    [SerializeField][ReadOnly] protected Vector3 m_Vec_Diameter_Inner;

    protected Fog_Of_War_Discovery_Circle m_Fog_Of_War_Discovery_Circle;

    public override void Set_Size(Vector2 size, Vector2 offset, int border_size) {
        m_Offset = offset;
        m_Radius_Outer = size.x / 2;
        // The border is given in texture pixels. For example, size.x 2, border 6 and pixel size
        // 0.05 give an outer radius of 1 and an inner relative size of 1 - 0.3/1 = 0.7. This needs
        // the manager that Awake found.
        m_Radius_Inner_Relative = 1f - border_size * m_Fog_Of_War_Manager_Logic.Get_Pixel_Size() / m_Radius_Outer;
        Compute_Radius(1f);
    }

    protected override void Awake() {
        base.Awake();

        m_Fog_Of_War_Discovery_Circle = m_Fog_Of_War_Manager_Logic?.GetComponentInChildren<Fog_Of_War_Discovery_Circle>();
    }

    protected virtual void Start() {
        if (m_Local_Radius_Outer_Square == 0) { // When the boost is enabled in Start, this needs to be set. Has to happen some frame after Awake, so can't be set there.
            Compute_Radius(1f);
        }
    }

    /// <summary>
    /// factor scales the outer radius, and the inner radius keeps its ratio: outer 1.04 × 0.5 =
    /// 0.52, inner 0.52 × 0.67 ≈ 0.348.
    /// </summary>
    protected virtual void Compute_Radius(float factor) { // Boost
        float radius_outer = m_Radius_Outer * factor;
        float radius_inner = radius_outer * m_Radius_Inner_Relative;

        m_Local_Radius_Outer_Square = m_Fog_Of_War_Manager_Logic.World_To_Local_Size_Squared(radius_outer);
        m_Local_Radius_Inner_Square = m_Fog_Of_War_Manager_Logic.World_To_Local_Size_Squared(radius_inner);
        m_Vec_Diameter_Outer = new Vector3(0, 2f * radius_outer);
        m_Vec_Diameter_Inner = new Vector3(0, 2f * radius_inner);
    }

    protected override void On_SuperMap_Change() {
        base.On_SuperMap_Change();

        m_Fog_Of_War_Discovery_Circle = m_Fog_Of_War_Manager_Logic.GetComponentInChildren<Fog_Of_War_Discovery_Circle>();
    }

    protected virtual void On_Start_Landing() {
        Compute_Radius(.5f);
    }
    protected virtual void On_Stop_Landing() {
        Compute_Radius(1f);
    }

    protected virtual void FixedUpdate() {
        if (SerializedMonoBehaviour.m_IsDeserializing) { return ; } // Do not optimize via `Awake` or `OnEnable`, because it's needed here.
        m_Fog_Of_War_Discovery_Circle.Discover_Circle(transform.position + m_Offset, m_Local_Radius_Outer_Square, m_Local_Radius_Inner_Square, m_Vec_Diameter_Outer, m_Vec_Diameter_Inner);
    }

    protected virtual void OnDrawGizmosSelected() {
        Gizmos.color = Color.white;
        // Draws only the configured outer radius, not the radius scaled by landing.
        Gizmos.DrawWireSphere(transform.position + m_Offset, m_Radius_Outer);
    }
}
