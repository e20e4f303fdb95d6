/*
 * Saves every SuperMap of the active scene under one SuperMaps element, and loads them back by
 * matching element names. Each map is delegated to SuperMap_Serializer.
 */
using System.Xml;
using System;
using UnityEngine.SceneManagement;
using SuperTiled2Unity;

public static class SuperMaps_Serializer
{
    public static void Serialize_SuperMaps(XmlDocument xml_document, XmlNode xml_node_Scene)
    {
        // Create SuperMaps node.
        XmlNode xml_node_SuperMaps = xml_node_Scene.AppendChild(xml_document.CreateElement("SuperMaps"));
        // Serialize SuperMaps.
        foreach (SuperMap superMap in SuperMaps.Get_SuperMaps(SceneManager.GetActiveScene()))
        {
            SuperMap_Serializer.Serialize_SuperMap(superMap, xml_document, xml_node_SuperMaps);
        }
    }


    public static void Deserialize_SuperMaps(XmlDocument xml_document, XmlNode xml_node_Scene)
    {
        // Deserialize SuperMaps.
        Scene active_scene = SceneManager.GetActiveScene();
        // Get SuperMaps node.
        XmlNode xml_node_SuperMaps = xml_node_Scene.SelectSingleNode(".//SuperMaps");
        // A count mismatch between scene and save aborts the load before any map is read. Equal
        // counts with differing names still fail later, in Deserialize_SuperMap.
        if (SuperMaps.Get_SuperMaps(active_scene).Count != xml_node_SuperMaps.ChildNodes.Count)
        {
            throw new Exception("Number of SuperMaps differ in the Unity Scene and savegame!");
        }
        GUID_Manager guid_manager = GUID_Manager.Get();
        foreach (SuperMap superMap in SuperMaps.Get_SuperMaps(active_scene))
        {
            SuperMap_Serializer.Deserialize_SuperMap(superMap, guid_manager, xml_node_SuperMaps);
        }
    }
}
