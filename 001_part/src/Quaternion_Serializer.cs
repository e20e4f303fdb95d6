using UnityEngine;
using System.Xml;

/// <summary>
/// Stores a Quaternion as a named child element of the component's element, with x, y, z and w
/// attributes. It has no default, so it is always written.
/// </summary>
public static class Quaternion_Serializer
{
    private const string m_X = "x";
    private const string m_Y = "y";
    private const string m_Z = "z";
    private const string m_W = "w";

    public static void Serialize_Quaternion(XmlDocument xml_document, XmlNode xml_node_parent, string name, Quaternion quaternion)
    {
        XmlElement xml_element_quaternion = (XmlElement)xml_node_parent.AppendChild(xml_document.CreateElement(name));
        xml_element_quaternion.SetAttribute(m_X, Float_Serializer.To_String(quaternion.x));
        xml_element_quaternion.SetAttribute(m_Y, Float_Serializer.To_String(quaternion.y));
        xml_element_quaternion.SetAttribute(m_Z, Float_Serializer.To_String(quaternion.z));
        xml_element_quaternion.SetAttribute(m_W, Float_Serializer.To_String(quaternion.w));
    }

    public static Quaternion Deserialize_Quaternion(XmlNode xml_node_parent, string name)
    {
        // Direct child only. Throws when the element is absent.
        XmlElement xml_element_quaternion = (XmlElement)xml_node_parent.SelectSingleNode(name);
        return new Quaternion(Float_Serializer.Parse(xml_element_quaternion.GetAttribute(m_X)), Float_Serializer.Parse(xml_element_quaternion.GetAttribute(m_Y)), Float_Serializer.Parse(xml_element_quaternion.GetAttribute(m_Z)), Float_Serializer.Parse(xml_element_quaternion.GetAttribute(m_W)));
    }
}
