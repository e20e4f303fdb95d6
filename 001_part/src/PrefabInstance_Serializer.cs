/*
 * Objects carrying SerializedPrefabInstance are saved as a PrefabInstance element holding the
 * prefab's asset path and, nested inside it, a full GameObject element. On load the prefab is
 * loaded from Resources and instantiated under the parent through GUID_Manager, then overwritten
 * from the nested element. The save method returns false and the load method null for anything
 * that is not a prefab instance, and the caller then falls back to the plain GameObject path.
 */
using System;
using System.Xml;
using UnityEngine;

public static class PrefabInstance_Serializer
{
    private const string m_PrefabInstance = "PrefabInstance";
    private const string m_Asset_Path = "assetpath";

    public static bool Serialize_PrefabInstance(SerializedGameObject serialized_gameObject, XmlDocument xml_document, XmlNode xml_node_parent)
    {
        if (!serialized_gameObject.TryGetComponent(out SerializedPrefabInstance serialized_prefabInstance))
        {
            return false;
        }
        XmlElement xml_element_prefabinstance = xml_document.CreateElement(m_PrefabInstance);
        // The stored path is later passed to Resources.Load, so it must be relative to a Resources
        // folder and written without a file extension.
        xml_element_prefabinstance.SetAttribute(m_Asset_Path, serialized_prefabInstance.Get_Asset_Path());
        xml_node_parent.AppendChild(xml_element_prefabinstance);

        GameObject_Data_Serializer.Serialize_GameObject_Data(serialized_prefabInstance, xml_document, xml_element_prefabinstance);
        return true;
    }

    public static SerializedPrefabInstance Deserialize_PrefabInstance(SerializedGameObject serialized_gameObject_parent, XmlNode xml_node_prefabInstance)
    {
        if(xml_node_prefabInstance.Name != m_PrefabInstance)
        {
            return null;
        }
        string asset_path = ((XmlElement)xml_node_prefabInstance).GetAttribute(m_Asset_Path);
        // GetAttribute returns an empty string for a missing attribute, which this check turns
        // into an exception.
        if (asset_path.Length == 0)
        {
            throw new ArgumentException($"Prefab instance stores no asset path!");
        }

        GameObject asset = Resources.Load<GameObject>(asset_path);
        if(asset == null)
        {
            throw new ArgumentException($"No asset found at path {asset_path}");
        }

        SerializedPrefabInstance instance = GUID_Manager.Instantiate_Serialized(asset, Vector3.zero, default(Quaternion), serialized_gameObject_parent.transform);
        // FirstChild is the GameObject element written by Serialize_GameObject_Data above;
        // anything else makes Deserialize_GameObject_Data throw.
        GameObject_Data_Serializer.Deserialize_GameObject_Data(instance, xml_node_prefabInstance.FirstChild);

        return instance;
    }
}
