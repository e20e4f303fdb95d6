using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using SuperTiled2Unity;

/// <summary>
/// Writes one BasicMap element under the scene node, holding every serialized root object of the
/// active scene that is no SuperMap: the managers and the interface under them. Variables_Save sits
/// in the DontDestroyOnLoad scene and is saved on its own.
/// </summary>
public static class BasicMap_Serializer
{
    private const string m_BasicMap = "BasicMap";
    private const string m_Name = "name";

    public static void Serialize_BasicMap(XmlDocument xml_document, XmlNode xml_node_scene)
    {
        XmlNode xml_node_basicMap = xml_node_scene.AppendChild(xml_document.CreateElement(m_BasicMap));
        foreach (SerializedGameObject serialized_gameObject in Get_BasicMap_Objects())
        {
            GameObject_Data_Serializer.Serialize_GameObject_Data(serialized_gameObject, xml_document, xml_node_basicMap);
        }
    }

    public static void Deserialize_BasicMap(XmlDocument xml_document, XmlElement xml_element_scene)
    {
        XmlNode xml_node_basicMap = xml_element_scene.SelectSingleNode(m_BasicMap);
        foreach (SerializedGameObject serialized_gameObject in Get_BasicMap_Objects())
        {
            // Root objects are matched by name, as the maps are.
            XmlNode xml_node_gameObject = xml_node_basicMap.ChildNodes.Cast<XmlElement>().FirstOrDefault(xml_element => xml_element.GetAttribute(m_Name) == serialized_gameObject.name);
            if (xml_node_gameObject == null)
            {
                throw new ArgumentException("Savegame does not contain object " + serialized_gameObject.name);
            }
            GameObject_Data_Serializer.Deserialize_GameObject_Data(serialized_gameObject, xml_node_gameObject);
        }
    }

    /// <summary>
    /// Skips objects whose GUID is already unregistered: Destroy_Serialized detaches them to the
    /// root until the frame ends.
    /// </summary>
    private static List<SerializedGameObject> Get_BasicMap_Objects()
    {
        var serialized_gameObjects = new List<SerializedGameObject>();
        foreach (GameObject game_Object in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            if (game_Object.TryGetComponent(out SerializedGameObject serialized_gameObject) && !game_Object.TryGetComponent(out SuperMap _) && !GUID_Manager.Is_Destroyed(serialized_gameObject))
            {
                serialized_gameObjects.Add(serialized_gameObject);
            }
        }
        return serialized_gameObjects;
    }
}
