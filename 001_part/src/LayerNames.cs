/*
 * Names the physics layers used across the game and maps each faction to its detector and corpse
 * layer. The strings must match layers defined in the project settings, since they are resolved
 * with LayerMask.NameToLayer and LayerMask.GetMask. The mask helpers join the three entity layers,
 * adding the resources layer for clicks.
 */
using System.Collections.Generic;
using UnityEngine;



public static class LayerNames
{
    public const string m_Default = "Default";

    public const string m_Obstacles = "Obstacles";
    public const string m_Obstacles_Land = "Obstacles_Land";
    public const string m_Obstacles_Water = "Obstacles_Water";

    /// <summary>
    /// One entity layer per faction; LayerCollisionMatrix pairs each with the detectors that may
    /// sense it.
    /// </summary>
    public const string m_Entities_Neutral = "Entities_Neutral";
    public const string m_Entities_WWA = "Entities_WWA";
    public const string m_Entities_EAO = "Entities_EAO";

    /// <summary>
    /// Each detector layer is named after the entity layers it collides with.
    /// </summary>
    public const string m_Detector_All = "Detector_All";
    public const string m_Detector_WWA_Neutral = "Detector_WWA_Neutral";
    public const string m_Detector_EAO_Neutral = "Detector_EAO_Neutral";

    public const string m_Resources = "Resources";

    public const string m_Corpses_Neutral = "Corpses_Neutral";
    public const string m_Corpses_WWA = "Corpses_WWA";
    public const string m_Corpses_EAO = "Corpses_EAO";


    // ================================================================================================================
    // Dictionaries

    private static readonly Dictionary<Ownership.Faction, string> m_Detector_Layer = new Dictionary<Ownership.Faction, string> {
        { Ownership.Faction.Neutral_Player, m_Detector_All },
        { Ownership.Faction.West_World_Alliance, m_Detector_EAO_Neutral },
        { Ownership.Faction.Empire_Ascending_Order, m_Detector_WWA_Neutral },
    };

    /// <summary>
    /// A faction not in this map throws a KeyNotFoundException in Get_Corpse_Layer, as in
    /// Get_Detector_Layer.
    /// </summary>
    private static readonly Dictionary<Ownership.Faction, string> m_Corpse_Layer = new Dictionary<Ownership.Faction, string> {
        { Ownership.Faction.Neutral_Player, m_Corpses_Neutral },
        { Ownership.Faction.West_World_Alliance, m_Corpses_WWA },
        { Ownership.Faction.Empire_Ascending_Order, m_Corpses_EAO },
    };


    public static int Get_LayerMask_All_Entities()
    {
        // GetMask sets bit n for layer n; if the three layers were 8, 9 and 10 the mask would be
        // 256 + 512 + 1024 = 1792.
        return LayerMask.GetMask(m_Entities_Neutral, m_Entities_WWA, m_Entities_EAO);
    }

    public static int Get_LayerMask_Clickable()
    {
        return LayerMask.GetMask(m_Entities_Neutral, m_Entities_WWA, m_Entities_EAO, m_Resources);
    }

    public static int Get_Detector_Layer(Ownership.Faction faction)
    {
        // Returns a layer index for assigning to a GameObject, not a bitmask like the methods
        // above.
        return LayerMask.NameToLayer(m_Detector_Layer[faction]);
    }

    public static string Get_Corpse_Layer(Ownership.Faction faction)
    {
        // Returns the name, not the index, unlike Get_Detector_Layer.
        return m_Corpse_Layer[faction];
    }
}
