/*
 * Writes the guid and childID attributes of a GameObject element and checks on load that both are
 * present. Saving refuses an object with no GUID and a parented object whose childID is 0.
 * Ensure_GUID only checks presence; it neither parses nor applies the values.
 */
using System;
using System.Xml;
using UnityEngine;

public static class GameObject_GUID_Serializer
{
    private const string m_GUID = "guid";
    private const string m_ChildID = "childID";

    public static void Serialize_GUID(XmlElement xml_element_gameObject, SerializedGameObject serialized_gameObject)
    {
        string guid = serialized_gameObject.Get_GUID();
        if (string.IsNullOrEmpty(guid))
        {
            throw new ArgumentException("Can't serialize object without GUID: " + serialized_gameObject.name);
        }
        int childID = serialized_gameObject.Get_ChildID();
        // A childID of 0 counts as unassigned; only an object with no parent, such as a scene
        // root, may be saved with it.
        if (childID == 0 && serialized_gameObject.transform.parent != null)
        {
            throw new ArgumentException("Can't serialize object with unassigned childID: " + serialized_gameObject.name);
        }
        xml_element_gameObject.SetAttribute(m_GUID, guid);
        xml_element_gameObject.SetAttribute(m_ChildID, Int_Serializer.To_String(childID));
    }
    /// <summary>
    /// Throws before anything is read from a malformed element, with the GUID checked first, so an
    /// element missing both reports the GUID.
    /// </summary>
    public static void Ensure_GUID(XmlElement xml_element)
    {
        if (!xml_element.HasAttribute(m_GUID))
        {
            throw new ArgumentException($"XmlNode {xml_element.Name} has no GUID attribute");
        }
        if (!xml_element.HasAttribute(m_ChildID))
        {
            throw new ArgumentException($"XmlNode {xml_element.Name} has no childID attribute");
        }
    }
}
