/*
 * Holds string constants for Tiled map layer names: object layers for obstacles and tile layers
 * for terrain.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public static class TiledNames
{
    public static class ObjectLayers
    {
        public const string m_Obstacles = "Obstacles";
        public const string m_Obstacles_Land = "Obstacles_Land";
        public const string m_Obstacles_Water = "Obstacles_Water";
    }

    public static class TileLayers
    {
        public const string m_Soil = "Soil";
        public const string m_Beach = "Beach";
        public const string m_Sea = "Sea";
    }
}
