/*
 * Writes one GameObject element as its properties (name, active, layer, GUID, childID), then its
 * Components, then its Children, which recurse back into this class for each serialized child.
 * Loading reads them back in the same order. The object's GUID is unregistered for the whole load
 * and registered again only after the whole subtree is restored.
 */
using System;
using System.Xml;
using UnityEngine;

public static class GameObject_Data_Serializer
{
    private const string m_GameObject = "GameObject";

    public static void Serialize_GameObject_Data(SerializedGameObject serialized_gameObject, XmlDocument xml_document, XmlNode xml_parent_node)
    {
        XmlElement xml_element_gameObject = (XmlElement)xml_parent_node.AppendChild(xml_document.CreateElement(m_GameObject));
        GameObject_Property_Serializer.Serialize_GameObject_Properties(serialized_gameObject, xml_document, xml_element_gameObject);
        Components_Serializer.Serialize_Components(serialized_gameObject, xml_document, xml_element_gameObject);
        GameObject_Children_Serializer.Serialize_Children(serialized_gameObject, xml_document, xml_element_gameObject);
    }
    public static void Deserialize_GameObject_Data(SerializedGameObject serialized_gameObject, XmlNode xml_node_gameObject)
    {
        // Rejects, for example, a PrefabInstance wrapper passed directly; prefab callers pass its
        // FirstChild instead.
        if (xml_node_gameObject.Name != m_GameObject)
        {
            throw new ArgumentException($"Expected {m_GameObject} but found {xml_node_gameObject.Name}");
        }

        /* During data_deserialization, GUIDs must be unregistered, to avoid conflicts with already existing objects in register */
        serialized_gameObject.Unregister_GUID();

        // Components must be read before children, and the Components lookup relies on this
        // object's Components element preceding its Children element.
        GameObject_Property_Serializer.Deserialize_GameObject_Properties(serialized_gameObject, (XmlElement)xml_node_gameObject);
        Components_Serializer.Deserialize_Components(serialized_gameObject, xml_node_gameObject);
        GameObject_Children_Serializer.Deserialize_Children(serialized_gameObject, xml_node_gameObject);

        // Registered only after all children are loaded, and skipped if any step above throws.
        serialized_gameObject.Register_GUID();
    }
}
