/*
 * Writes one child element per component under a "Components" element, named by the component
 * type's full name. On load, each existing component is matched to an element by that name, and a
 * component without an element is destroyed. Elements whose names were not matched then have their
 * type resolved and added to the object, then filled. Both passes call Component_Serializer, which
 * picks the per-type handling.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public static class Components_Serializer
{
    private const string m_Components = "Components";

    public static void Serialize_Components(SerializedGameObject serialized_gameObject, XmlDocument xml_document, XmlNode xml_node_gameObject)
    {
        XmlNode xml_node_components = xml_node_gameObject.AppendChild(xml_document.CreateElement(m_Components));

        Component[] components = serialized_gameObject.GetComponents<Component>();
        for (int i = 0; i < components.Length; i++)
        {
            Component component = components[i];
            // An element's name is the type's FullName, for example "UnityEngine.RectTransform";
            // two components of one type give two elements with the same name.
            Component_Serializer.Serialize_Component(component, xml_document, (XmlElement)xml_node_components.AppendChild(xml_document.CreateElement(Serialize_Component_Name(component))));
        }
    }
    public static void Deserialize_Components(SerializedGameObject serialized_gameObject, XmlNode xml_node_gameObject)
    {
        // Components is written before Children, so the first descendant named Components in
        // document order is this object's own, not a child's.
        XmlNode xml_node_components = xml_node_gameObject.SelectSingleNode(".//Components");
        // Records the names already handled so the second loop only adds components the live
        // object lacked.
        HashSet<string> deserialized_components = new HashSet<string>();

        Component[] components = serialized_gameObject.GetComponents<Component>();
        for (int i = 0; i < components.Length; i++)
        {
            Component component = components[i];
            string component_Name = Serialize_Component_Name(component);
            // The lookup returns the first element with that name, so a second component of the
            // same type reads the same element as the first; null here causes the component to be
            // destroyed.
            Component_Serializer.Deserialize_Component(component, (XmlElement)xml_node_components.SelectSingleNode(".//" + component_Name));
            deserialized_components.Add(component_Name);
        }

        /* Add stored components that are missing on the object */
        for (int i = 0; i < xml_node_components.ChildNodes.Count; i++)
        {
            XmlNode xml_node_component = xml_node_components.ChildNodes[i];
            if (!deserialized_components.Contains(xml_node_component.Name))
            {
                // The name carries no assembly, so it must resolve in the calling assembly or the
                // core library; otherwise GetType throws because throwOnError is true.
                System.Type type = System.Type.GetType(xml_node_component.Name, true);
                // Skips the add when a component of this type already exists, so an element cannot
                // create a duplicate.
                if (serialized_gameObject.GetComponent(type) == null)
                {
                    Component component = serialized_gameObject.gameObject.AddComponent(type);
                    Component_Serializer.Deserialize_Component(component, (XmlElement)xml_node_component);
                }
            }
        }
    }
    private static string Serialize_Component_Name(Component component)
    {
        return component.GetType().FullName;
    }
}
