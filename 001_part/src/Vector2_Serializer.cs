using UnityEngine;
using System.Xml;

/// <summary>
/// Stores a Vector2 as a named child element of the component's element, with x and y attributes.
/// A value equal to its default is not written, and a missing element reads as the default.
/// </summary>
public static class Vector2_Serializer
{
    private const string m_X = "x";
    private const string m_Y = "y";

    public static void Serialize_Vector2(XmlDocument xml_document, XmlNode xml_node_parent, string name, Vector2 vector, Vector2 default_vector)
    {
        if (vector.Equals(default_vector))
        {
            return;
        }
        XmlElement xml_element_vector = (XmlElement)xml_node_parent.AppendChild(xml_document.CreateElement(name));
        xml_element_vector.SetAttribute(m_X, Float_Serializer.To_String(vector.x));
        xml_element_vector.SetAttribute(m_Y, Float_Serializer.To_String(vector.y));
    }

    public static Vector2 Deserialize_Vector2(XmlNode xml_node_parent, string name, Vector2 default_vector)
    {
        // Direct child only, so a same-named node further down is never taken.
        XmlElement xml_element_vector = (XmlElement)xml_node_parent.SelectSingleNode(name);
        if (xml_element_vector == null)
        {
            return default_vector;
        }
        return new Vector2(Float_Serializer.Parse(xml_element_vector.GetAttribute(m_X)), Float_Serializer.Parse(xml_element_vector.GetAttribute(m_Y)));
    }
}
