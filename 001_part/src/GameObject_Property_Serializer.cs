/*
 * Saves and restores a GameObject's name, active flag and layer, then its GUID attributes. The
 * active flag and layer are written only when they differ from their defaults, active and layer 0.
 * A missing attribute restores the default, so saves stay small for ordinary objects.
 */
using System.Xml;
using UnityEngine;

public static class GameObject_Property_Serializer
{
    private const string m_Active = "active";
    private const string m_Name = "name";
    private const string m_Layer = "layer";
    private const int m_Default_Layer = 0;

    public static void Serialize_GameObject_Properties(SerializedGameObject serialized_gameObject, XmlDocument xml_document, XmlElement xml_element_gameObject)
    {
        xml_element_gameObject.SetAttribute(m_Name, serialized_gameObject.name);
        // An inactive object writes "False"; an active one writes nothing.
        if (!serialized_gameObject.gameObject.activeSelf)
        {
            xml_element_gameObject.SetAttribute(m_Active, serialized_gameObject.gameObject.activeSelf.ToString());
        }
        if(serialized_gameObject.gameObject.layer != m_Default_Layer)
        {
            // For example layer 5 is written as "5" and parsed back; layer 0 leaves no attribute.
            xml_element_gameObject.SetAttribute(m_Layer, Int_Serializer.To_String(serialized_gameObject.gameObject.layer));
        }

        GameObject_GUID_Serializer.Serialize_GUID(xml_element_gameObject, serialized_gameObject);
    }
    public static void Deserialize_GameObject_Properties(SerializedGameObject serialized_gameObject, XmlElement xml_element_gameObject)
    {
        // A missing name attribute yields an empty string, so the object is renamed to "".
        serialized_gameObject.name = xml_element_gameObject.GetAttribute(m_Name);
        // Uses activeSelf on save and SetActive here, so the object's own flag round-trips
        // regardless of its parents' state.
        serialized_gameObject.gameObject.SetActive(!xml_element_gameObject.HasAttribute(m_Active) || bool.Parse(xml_element_gameObject.GetAttribute(m_Active)));
        serialized_gameObject.gameObject.layer = xml_element_gameObject.HasAttribute(m_Layer) ? Int_Serializer.Parse(xml_element_gameObject.GetAttribute(m_Layer)) : m_Default_Layer;

        // Checked after the properties are applied, so an element lacking a GUID still renames and
        // reactivates the object before the exception is thrown.
        GameObject_GUID_Serializer.Ensure_GUID(xml_element_gameObject);
    }
}
