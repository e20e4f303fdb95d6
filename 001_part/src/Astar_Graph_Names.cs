using SuperTiled2Unity;
using UnityEngine;

/// <summary>
/// The names of the pathfinding graphs used for this map.
/// </summary>
public static class Astar_Graph_Names
{
    /// <summary>
    /// Name pattern for the ground pathfinding graph if any big units are present.
    /// </summary>
    private const string m_GraphName_Ground_Big = "Ground Big";

    /// <summary>
    /// Name pattern for the ground pathfinding graph if all units are small.
    /// </summary>
    private const string m_GraphName_Ground_Small = "Ground Small";

    /// <summary>
    /// Name pattern for the water pathfinding graph.
    /// </summary>
    private const string m_GraphName_Water = "Water";

    /// <summary>
    /// Name pattern for the flight pathfinding graph.
    /// </summary>
    private const string m_GraphName_Flight = "Flight";



    public static string Ground_Big( SuperMap superMap )
    {
        return Get_GraphName( m_GraphName_Ground_Big, superMap );
    }

    public static string Ground_Small( SuperMap superMap )
    {
        return Get_GraphName( m_GraphName_Ground_Small, superMap );
    }

    public static string Water( SuperMap superMap )
    {
        return Get_GraphName( m_GraphName_Water, superMap );
    }

    public static string Flight( SuperMap superMap )
    {
        return Get_GraphName( m_GraphName_Flight, superMap );
    }



    /// <summary>
    /// Gets the name of the graph.
    /// </summary>
    /// <param name="name">The graph type.</param>
    /// <param name="superMap">The map we get the graph name from.</param>
    /// <returns>The name of the graph.</returns>
    public static string Get_GraphName( string name, SuperMap superMap )
    {
        // Prefixing the map name keeps graphs of several maps in one scene apart: a map named
        // North gives "North/Water". Two maps with the same name would get the same graph names.
        return superMap.name + "/" + name;
    }
}
