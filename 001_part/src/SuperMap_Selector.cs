using SuperTiled2Unity;
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The single selector per scene that tracks which SuperMap is viewed and keeps only that one
/// active.
/// </summary>
public class
SuperMap_Selector : JsonSerializedMonoBehaviour
{ // JsonSerializedMonoBehaviour
    protected static SuperMap_Selector  m_Instance;
    /// <summary>
    /// These fields are static, so a second selector would overwrite them.
    /// </summary>
    protected static SuperMap[]         m_SuperMaps;

    [SerializeField, ReadOnly] protected string     m_Viewed_SuperMap_Name;
    protected SuperMap m_Viewed_SuperMap;

///////////
// AWAKE //

    protected virtual void Awake()
    { // Awake

        m_Instance = this;

        // Get all SuperMaps.
        m_SuperMaps = SuperMaps.Get_SuperMaps(gameObject.scene).ToArray();
        // SingleOrDefault throws if two maps share a name.
        m_Viewed_SuperMap = m_SuperMaps.SingleOrDefault(superMap => superMap.name == m_Viewed_SuperMap_Name);

        if (m_Viewed_SuperMap == null && m_SuperMaps.Length != 0)
        { // m_Viewed_SuperMap == null;
            // With one map it is chosen without asking; with several, a map must be picked in the
            // editor.
            if (m_SuperMaps.Length == 1)
            { // m_SuperMaps.Length == 1;
                m_Viewed_SuperMap          = m_SuperMaps[0];
                m_Viewed_SuperMap_Name     = m_Viewed_SuperMap.name;
            } // m_SuperMaps.Length == 1; 
            else
                throw new ArgumentException("Please select the first map of the scene " + gameObject.scene.name + " to show when the game starts!");
        } // m_Viewed_SuperMap == null; 
    } // Awake

///////////////////
// (DE)SERIALIZATION

    public override void
    OnDeserialized()
    { // OnDeserialized

        base.OnDeserialized();

        // Get right SuperMap.
        m_Viewed_SuperMap = m_SuperMaps.SingleOrDefault(superMap => superMap.name == m_Viewed_SuperMap_Name);
    } // OnDeserialized

/////////////
// START

    // Start_Serialized //
    ////////////////////////////////////////////////////////////
    protected override void
    Start_Serialized()
    { // Start_Serialized
      // At the end of script execution order of Awakes and Starts is always exactly the same and deterministic.
      // So let's do the following things in Start.

        base.Start_Serialized();

        // Activate all necessary components.
        // First deactivate all SuperMaps that may have been activated by Tilemap otherwise after load.
        foreach (SuperMap superMap in m_SuperMaps)
            SuperMap_Controller.Get(superMap)?.Set_SuperMap_Active(superMap == m_Viewed_SuperMap);
    } // Start_Serialized

/////////////
// SUPERMAPS

    // Select_Next_SuperMap //
    ////////////////////////////////////////////////////////
    public static void
    Select_Next_SuperMap()
    { // Select_Next_SuperMap

        Select_SuperMap(Get_Next_Discovered_SuperMap());
    } // Select_Next_SuperMap

    // Get_Next_Discovered_SuperMap //
    ////////////////////////////////////////////////////////
    protected static SuperMap
    Get_Next_Discovered_SuperMap()
    { // Get_Next_Discovered_SuperMap

        // A viewed map that is not in the array gives an index of -1, so the search starts at
        // index 0.
        int                             index       = Array.IndexOf(m_SuperMaps, m_Instance.m_Viewed_SuperMap);
        for (int i = 1; i < m_SuperMaps.Length; i++)
        { // for
            // Wraps around the array; the viewed map itself is never tried.
            SuperMap                    superMap    = m_SuperMaps[(index + i) % m_SuperMaps.Length];
            if (SuperMap_Controller.Get(superMap).Is_Discovered())
                return superMap;
        } // for

        // Stays on the current map if no other map has been discovered.
        return m_Instance.m_Viewed_SuperMap;
    } // Get_Next_Discovered_SuperMap

    // Select_SuperMap //
    /////////////////////////////////////////////////////
    public static bool
    Select_SuperMap(SuperMap superMap)
    { // Select_SuperMap
      // SuperMap belongs to the given gameObject scene context.

        if (m_Instance.m_Viewed_SuperMap == superMap)
            return false;

        // Set right SuperMaps active.
        SuperMap_Controller.Get(m_Instance.m_Viewed_SuperMap).Set_SuperMap_Active(false);

        // The name is updated as well, because only the name is saved.
        m_Instance.m_Viewed_SuperMap           = superMap;
        m_Instance.m_Viewed_SuperMap_Name      = superMap.name;

        SuperMap_Controller.Get(m_Instance.m_Viewed_SuperMap).Set_SuperMap_Active(true);

        return true;
    } // Select_SuperMap

    // Get_Active_SuperMap //
    ////////////////////////////////////////////////////
    public static SuperMap
    Get_Active_SuperMap()
    { // Get_Active_SuperMap

        return m_Instance.m_Viewed_SuperMap;
    } // Get_Active_SuperMap

    // IsActive_On_SuperMap //
    ///////////////////////////////////////////////////////////////
    public static bool
    IsActive_On_SuperMap(Identity identity)
    { // IsActive_On_SuperMap

        return identity.Get_SuperMap() == m_Instance.m_Viewed_SuperMap;
    } // IsActive_On_SuperMap
} // SuperMap_Selector
