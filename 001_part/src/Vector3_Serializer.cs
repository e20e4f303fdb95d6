using UnityEngine;
using System.Xml;

/// <summary>
/// Stores a Vector3 as a named child element of the component's element, with x, y and z
/// attributes. A value equal to its default is not written, and a missing element reads as the
/// default.
/// </summary>
public static class Vector3_Serializer
{
    private const string m_X = "x";
    private const string m_Y = "y";
    private const string m_Z = "z";

    public static void Serialize_Vector3(XmlDocument xml_document, XmlNode xml_node_parent, string name, Vector3 vector, Vector3 default_vector)
    {
        if (vector.Equals(default_vector))
        {
            return;
        }
        XmlElement xml_element_vector = (XmlElement)xml_node_parent.AppendChild(xml_document.CreateElement(name));
        xml_element_vector.SetAttribute(m_X, Float_Serializer.To_String(vector.x));
        xml_element_vector.SetAttribute(m_Y, Float_Serializer.To_String(vector.y));
        xml_element_vector.SetAttribute(m_Z, Float_Serializer.To_String(vector.z));
    }

    public static Vector3 Deserialize_Vector3(XmlNode xml_node_parent, string name, Vector3 default_vector)
    {
        // Direct child only, so a same-named node further down is never taken.
        XmlElement xml_element_vector = (XmlElement)xml_node_parent.SelectSingleNode(name);
        if (xml_element_vector == null)
        {
            return default_vector;
        }
        return new Vector3(Float_Serializer.Parse(xml_element_vector.GetAttribute(m_X)), Float_Serializer.Parse(xml_element_vector.GetAttribute(m_Y)), Float_Serializer.Parse(xml_element_vector.GetAttribute(m_Z)));
    }
}
