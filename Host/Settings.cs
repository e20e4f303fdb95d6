using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The project settings: product name, where user data goes, screen size, layers, script execution order.
/// </summary>
public static class Settings
{
    public const string m_Product_Name = "Game";
    public const int m_Screen_Width = 1920;
    public const int m_Screen_Height = 1080;

    /// <summary>
    /// User data goes to data_directory, else to the folder the GAME_DATA_DIR environment variable
    /// names, else to ~/.local/share. The game's user-data folder (LocalApplicationData) is pointed
    /// there too.
    /// </summary>
    public static void Apply(string data_directory)
    {
        data_directory ??= Environment.GetEnvironmentVariable("GAME_DATA_DIR");
        if (string.IsNullOrEmpty(data_directory))
        {
            data_directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share");
        }
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", data_directory);
        Engine.Product_Name = m_Product_Name;
        Engine.Persistent_Data_Path = Path.Combine(data_directory, m_Product_Name);
        Directory.CreateDirectory(Engine.Persistent_Data_Path);
        Engine.Screen_Width = m_Screen_Width;
        Engine.Screen_Height = m_Screen_Height;
        Set_Layers();
        // The script execution order: the scroller takes its follow point from the view the other
        // scripts (the minimap's cursor, the zoom) leave, before the brain frames it.
        Engine.Set_Execution_Order(typeof(Camera_Scroller), 100);
    }

    /// <summary>Unity's built-in layers, then the game's (LayerNames) from layer 8 on, then the minimap's.</summary>
    public static readonly string[] m_Layers =
    {
        "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
        LayerNames.m_Obstacles, LayerNames.m_Obstacles_Land, LayerNames.m_Obstacles_Water,
        LayerNames.m_Entities_Neutral, LayerNames.m_Entities_WWA, LayerNames.m_Entities_EAO,
        LayerNames.m_Detector_All, LayerNames.m_Detector_WWA_Neutral, LayerNames.m_Detector_EAO_Neutral,
        LayerNames.m_Resources, LayerNames.m_Corpses_Neutral, LayerNames.m_Corpses_WWA, LayerNames.m_Corpses_EAO,
        m_Minimap_Layer,
    };

    /// <summary>The layer of the minimap's virtual cameras and icons: only the minimap's camera sees it.</summary>
    public const string m_Minimap_Layer = "Minimap";

    /// <summary>
    /// The 2D collision matrix: detectors touch nothing, until LayerCollisionMatrix lets each
    /// detector sense the entity layers it lists.
    /// </summary>
    static void Set_Layers()
    {
        for (int layer = 0; layer < m_Layers.Length; layer++)
        {
            if (m_Layers[layer] != null) Engine.Set_Layer_Name(layer, m_Layers[layer]);
        }
        foreach (var detector in new[] { LayerNames.m_Detector_All, LayerNames.m_Detector_WWA_Neutral, LayerNames.m_Detector_EAO_Neutral })
        {
            for (int layer = 0; layer < 32; layer++)
            {
                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(detector), layer, true);
            }
        }
    }
}
