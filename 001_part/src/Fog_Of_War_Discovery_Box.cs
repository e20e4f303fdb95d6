/*
 * Reveals the fog of war inside a world-space box. Each texture pixel in the box's footprint is
 * marked inner if it lies within a smaller box shrunk by a pixel border, or outer otherwise. Each
 * changed pixel is reported to the texture manager as dirty.
 */
using UnityEngine;

public class Fog_Of_War_Discovery_Box : Fog_Of_War_Discovery
{
    public virtual void Discover_Box( Vector2 position, Vector2 size, int border_size )
    {
        Bounds bounds = new Bounds( position, size );
        // border_size is counted in fog pixels and taken off the full width and height, so half of
        // it lies on each side. With size (2,2), border 4 and pixel size 0.1, the inner box is 1.6
        // wide, leaving 0.2 on each side; it is clamped at zero so it never inverts.
        Bounds bounds_inner = new Bounds( position, Vector2.Max( Vector2.zero,
            size - Vector2.one * border_size * m_Fog_Of_War_Manager_Logic.Get_Pixel_Size() ) );

        Get_Local_Bounds( bounds, out Vector2Int local_min, out Vector2Int local_max );

        Vector2 local_world_position = Vector2.zero;

        // x starts at 0 only as a placeholder because the inner loop resets it to local_min.x on
        // every row.
        for( Vector2Int local = new Vector2Int( 0, local_min.y ); local.y <= local_max.y; ++local.y )
        {
            if( local.y < 0 || local.y >= m_Texture_Size )
            {
                continue;
            }

            for( local.x = local_min.x; local.x <= local_max.x; ++local.x )
            {
                if( local.x < 0 || local.x >= m_Texture_Size )
                {
                    continue;
                }

                // more readable than calling Vector2Int.Get_Local_To_Index.
                int index = local.y * m_Texture_Size + local.x;

                // Inner is the final state, so these pixels need no further work.
                if( m_Pixels_Inner[index] )
                {
                    continue;
                }

                // Anything past this point is expensive, so check for obvious early-out reasons.

                local_world_position = m_Fog_Of_War_Manager_Logic.Local_To_World_Position( local );

                if( !bounds.Contains( local_world_position ) )
                {
                    // Quick-check against bounds to save time on a few expensive calculations. This eliminates most cells.
                    continue;
                }

                // A pixel can be upgraded from outer to inner later, but an inner pixel is never
                // set back to outer.
                if( bounds_inner.Contains( local_world_position ) )
                {
                    m_Pixels_Inner[index] = true;
                    m_Fog_Of_War_Manager_Texture.Set_Dirty( index );
                }
                else if( !m_Pixels_Outer[index] )
                {
                    m_Pixels_Outer[index] = true;
                    m_Fog_Of_War_Manager_Texture.Set_Dirty( index );
                }
            }
        }
    }



    /// <summary>
    /// All four corners are converted, not just min and max, so the search rectangle still covers
    /// the box if the local axes are flipped or rotated against world axes.
    /// </summary>
    protected virtual void Get_Local_Bounds( Bounds world_bounds, out Vector2Int local_bounds_min, out Vector2Int local_bounds_max )
    {
        Vector2Int world_min = m_Fog_Of_War_Manager_Logic.World_To_Local_Position_Int( world_bounds.min );
        Vector2Int world_max = m_Fog_Of_War_Manager_Logic.World_To_Local_Position_Int( world_bounds.max );
        Vector2Int world_min_max = m_Fog_Of_War_Manager_Logic.World_To_Local_Position_Int( new Vector2( world_bounds.min.x, world_bounds.max.y ) );
        Vector2Int world_max_min = m_Fog_Of_War_Manager_Logic.World_To_Local_Position_Int( new Vector2( world_bounds.max.x, world_bounds.min.y ) );

        // Update search box in our local coordinate space.
        local_bounds_min = new Vector2Int( Mathf.Min( world_min.x, world_max.x, world_min_max.x, world_max_min.x ),
            Mathf.Min( world_min.y, world_max.y, world_min_max.y, world_max_min.y ) );

        local_bounds_max = new Vector2Int( Mathf.Max( world_min.x, world_max.x, world_min_max.x, world_max_min.x ),
            Mathf.Max( world_min.y, world_max.y, world_min_max.y, world_max_min.y ) );
    }
}
