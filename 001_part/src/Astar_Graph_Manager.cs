using Pathfinding;
using SuperTiled2Unity;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages the graphs in the Astar pathfinding library.
/// </summary>
public class Astar_Graph_Manager : JsonSerializedMonoBehaviour
{
    /// <summary>
    /// The configs for the pathfinding graphs to use for the map.
    /// </summary>
    protected readonly static List<Astar_Graph_Config> m_Graph_Configs = new List<Astar_Graph_Config>()
    {
        // Add the ground graph.
        new Astar_Graph_Config( Astar_Graph_Names.Ground_Small,
            tile_layer_bounds => tile_layer_bounds.Get_Bounds_Land(),
            node_size: 0.05f, new List<string>() { "Obstacles", "Obstacles_Land" }  ),

        // Add the ground graph.
        new Astar_Graph_Config( Astar_Graph_Names.Ground_Big,
            tile_layer_bounds => tile_layer_bounds.Get_Bounds_Land(),
            node_size: 0.1f, new List<string>() { "Obstacles", "Obstacles_Land" }  ),

        // Add the water graph.
        new Astar_Graph_Config( Astar_Graph_Names.Water,
            tile_layer_bounds => tile_layer_bounds.Get_Bounds_Water(),
            node_size: 0.1f, new List<string>() { "Obstacles", "Obstacles_Water" }  ),

        // Add the flight graph.
        new Astar_Graph_Config( Astar_Graph_Names.Flight,
            tile_layer_bounds => tile_layer_bounds.Get_Bounds_Flight(),
            node_size: 0.3f, new List<string>() {}  ),
    };



    protected override void Start()
    {
        base.Start();

        Scan_Graphs();
    }

    /// <summary>
    /// Graphs are also rebuilt after a save is loaded, so the loaded maps get graphs.
    /// </summary>
    public override void OnDeserialized()
    {
        base.OnDeserialized();

        Scan_Graphs();
    }



    /// <summary>
    /// Scans the pathfinding graphs.
    /// </summary>
    protected virtual void Scan_Graphs()
    {
        // Clearing first stops a rescan from adding a second set of graphs with the same names.
        AstarPath.active.data.ClearGraphs();

        // Every config is applied to every map in this scene: two maps give up to eight graphs,
        // fewer where bounds are empty.
        foreach( SuperMap superMap in SuperMaps.Get_SuperMaps( gameObject.scene ) )
        {
            foreach( Astar_Graph_Config graph_config in m_Graph_Configs )
            {
                graph_config.Add_Graph( AstarPath.active, superMap );
            }
        }

        AstarPath.active.enabled = true;
        // One scan after all graphs are added covers all of them.
        AstarPath.active.Scan();

        // Notify all units that the graphs have changed.
        foreach( SuperMap supermap in SuperMaps.Get_SuperMaps( gameObject.scene ) )
        {
            // Inactive units are included so they also pick up the new graphs.
            foreach( Identity identity in supermap.GetComponentsInChildren<Identity>( includeInactive: true ) )
            {
                // DontRequireReceiver means units without On_SuperMap_Graph_Change raise no error.
                identity.BroadcastMessage( "On_SuperMap_Graph_Change", SendMessageOptions.DontRequireReceiver );
            }
        }
    }
}
