using Pathfinding;
using SuperTiled2Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The settings for a pathfinding graph.
/// </summary>
public class Astar_Graph_Config
{
    /// <summary>
    /// Function to get the graph name.
    /// </summary>
    protected Func<SuperMap, string> m_GetName;

    /// <summary>
    /// Function to get the bounds for the graph.
    /// </summary>
    protected Func<TileLayerBounds, Bounds> m_Bounds_Function;

    /// <summary>
    /// Node size.
    /// </summary>
    protected float m_Node_Size;

    /// <summary>
    /// Names of obstacle layers. Don't include the SuperMap's name.
    /// </summary>
    protected List<string> m_Obstacle_Layers;



    /// <summary>
    /// Create a pathfinding graph.
    /// </summary>
    /// <param name="get_name">Function to get the graph name.</param>
    /// <param name="bounds_function">Function to get the bounds for the graph.</param>
    /// <param name="node_size">Node size.</param>
    /// <param name="obstacle_layers">Names of obstacle layers. Don't include the SuperMap's name.</param>
    public Astar_Graph_Config( Func<SuperMap, string> get_name, Func<TileLayerBounds, Bounds> bounds_function,
        float node_size, List<string> obstacle_layers )
    {
        m_GetName = get_name;
        m_Node_Size = node_size;
        m_Bounds_Function = bounds_function;
        m_Obstacle_Layers = obstacle_layers;
    }



    /// <summary>
    /// Adds one grid graph for this map. A map without a controller, or with empty bounds, gets
    /// none.
    /// </summary>
    public virtual void Add_Graph( AstarPath astar_path, SuperMap superMap )
    {
        SuperMap_Controller superMap_Controller = SuperMap_Controller.Get( superMap );

        if( superMap_Controller == null )
        {
            return;
        }

        Bounds bounds = m_Bounds_Function( superMap_Controller.Get_TileLayerBounds() );

        // Default Bounds (zero center and size) means the map has no area for this graph, so none
        // is added.
        if( bounds == new Bounds() )
        {
            return;
        }

        GridGraph graph = ( GridGraph )astar_path.data.AddGraph( typeof( GridGraph ) );

        graph.name = m_GetName( superMap );
        // This rotation lays the grid in the XY plane of a 2D map.
        graph.rotation = new Vector3( -90, 270, 90 );
        graph.nodeSize = m_Node_Size;
        graph.center = bounds.center;
        // Node counts round up so the grid covers the whole bounds: a width of 3.02 with node size
        // 0.05 gives 61 nodes.
        graph.SetDimensions( ( int )Math.Ceiling( bounds.size.x / graph.nodeSize ), ( int )Math.Ceiling( bounds.size.y / graph.nodeSize ), graph.nodeSize );
        graph.collision.use2D = true;
        // Colliders on these layers block nodes. An empty list gives mask 0, so nothing blocks, as
        // in the flight graph.
        graph.collision.mask = LayerMask.GetMask( m_Obstacle_Layers.ToArray() );
        graph.drawGizmos = false;
    }
}
