/*
 * Reveals the fog of war in a circle around a unit. Radii arrive squared and in pixel units, and
 * are compared with the squared pixel offset from the circle's center pixel. For each center pixel
 * the last radii used are remembered, so a unit standing still with the same radii skips the whole
 * scan.
 */
using UnityEngine;

public class Fog_Of_War_Discovery_Circle : Fog_Of_War_Discovery
{
    [Tooltip("Here we save for every position the largest outter circle we have discovered at that position.")]
    [SerializeField]
    [HideInInspector]
    protected float[] m_Discovered_Circles_Outer = new float[0];

    [Tooltip("Here we save for every position the largest inner circle we have discovered at that position.")]
    [SerializeField]
    [HideInInspector]
    protected float[] m_Discovered_Circles_Inner = new float[0];



    /// <summary>
    /// The remembered radii are replaced with zeroed arrays of one float per texture pixel, so
    /// nothing serialized into them survives Awake.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Create empty discovery array.
        int texture_size = GetComponentInParent<Fog_Of_War_Manager_Logic>().Get_Texture_Size();
        m_Discovered_Circles_Outer = new float[texture_size * texture_size];
        m_Discovered_Circles_Inner = new float[texture_size * texture_size];
    }

    public virtual void Discover_Circle( Vector3 position,
        float local_radius_outer_square, float local_radius_inner_square,
        Vector3 vec_diameter_outer, Vector3 vec_diameter_inner )
    {
        Vector2Int center = m_Fog_Of_War_Manager_Logic.World_To_Local_Position_Int( position );

        // A center outside the texture discovers nothing, even if part of the circle would overlap
        // the texture.
        if( center.x < 0 || center.x >= m_Texture_Size || center.y < 0 || center.y >= m_Texture_Size )
        {
            return;
        }

        int center_index = center.y * m_Texture_Size + center.x;

        // Both remembered radii must already be at least as large; a larger inner or outer radius
        // alone forces a rescan.
        if( m_Discovered_Circles_Outer[center_index] >= local_radius_outer_square &&
            m_Discovered_Circles_Inner[center_index] >= local_radius_inner_square )
        {
            // Unit has already been here.
            return;
        }

        // The scan covers the square from position minus vec_diameter_outer to position plus it,
        // converted to pixel coordinates and clipped to the texture row by row.
        Vector2Int min = m_Fog_Of_War_Manager_Logic.World_To_Local_Position_Int( position - vec_diameter_outer );
        Vector2Int max = m_Fog_Of_War_Manager_Logic.World_To_Local_Position_Int( position + vec_diameter_outer );

        for ( Vector2Int local = new Vector2Int( 0, min.y ); local.y <= max.y; ++local.y )
        {
            // Ignore y positions outside of the texture.
            if ( local.y < 0 || local.y >= m_Texture_Size )
            {
                continue;
            }

            int row_index = local.y * m_Texture_Size;

            for ( local.x = min.x; local.x <= max.x; ++local.x )
            {
                // Ignore x positions outside of the texture.
                if ( local.x < 0 || local.x >= m_Texture_Size )
                {
                    continue;
                }

                // More readable than calling Vector2Int.Get_Local_To_Index.
                int index = row_index + local.x;

                if ( m_Pixels_Inner[index] )
                {
                    continue;
                }

                // Anything past this point is expensive, so check for obvious early-out reasons.

                float distance_squared = ( local - center ).sqrMagnitude;

                // Example: center (10,10) and pixel (13,14) give offset (3,4), so the squared
                // distance is 25. With an inner square of 16 and an outer square of 36, the pixel
                // becomes outer if it was not already.
                if ( distance_squared <= local_radius_inner_square )
                {
                    m_Pixels_Inner[index] = true;
                    m_Fog_Of_War_Manager_Texture.Set_Dirty( index );
                }
                else if ( !m_Pixels_Outer[index] && distance_squared <= local_radius_outer_square )
                {
                    m_Pixels_Outer[index] = true;
                    m_Fog_Of_War_Manager_Texture.Set_Dirty( index );
                }
            }
        }

        // The stored values are overwritten with this call's radii after the scan.
        m_Discovered_Circles_Outer[center_index] = local_radius_outer_square;
        m_Discovered_Circles_Inner[center_index] = local_radius_inner_square;
    }
}
