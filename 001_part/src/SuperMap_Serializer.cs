/*
 * Writes and reads one SuperMap's SerializedGameObject data under an XML element named after the
 * SuperMap's GameObject name.
 */
using System.Xml;
using System;
using UnityEngine.SceneManagement;
using SuperTiled2Unity;

public static class SuperMap_Serializer
{
    /// <summary>
    /// CreateElement uses the map's GameObject name as the element name, so that name must be a
    /// valid XML name or the call throws.
    /// </summary>
    public static void Serialize_SuperMap(SuperMap superMap, XmlDocument xml_document, XmlNode xml_node_superMaps)
    {
        // Create SuperMap node.
        XmlNode xml_node_superMap = xml_node_superMaps.AppendChild(xml_document.CreateElement(superMap.name));
        GameObject_Data_Serializer.Serialize_GameObject_Data(superMap.GetComponent<SerializedGameObject>(), xml_document, xml_node_superMap);
    }


    public static void Deserialize_SuperMap(SuperMap superMap, GUID_Manager guid_manager, XmlNode xml_node_superMaps)
    {
        // Get SuperMap node.
        XmlNode xml_node_superMap = xml_node_superMaps.SelectSingleNode(".//" + superMap.name);
        if (xml_node_superMap == null)
        {
            // A map present in the scene but absent from the save aborts loading.
            throw new ArgumentException("Savegame does not contain SuperMap " + superMap.name);
        }
        // Only the first child node of the map element is read.
        GameObject_Data_Serializer.Deserialize_GameObject_Data(superMap.GetComponent<SerializedGameObject>(), xml_node_superMap.FirstChild);
    }
}
