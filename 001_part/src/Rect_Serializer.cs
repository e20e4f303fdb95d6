/*
 * Saves and restores a Rect as two named vectors, position and size. The defaults (0,0) and (1,1)
 * are passed identically on save and load.
 */
using UnityEngine;
using System.Xml;

public static class Rect_Serializer
{
    private const string m_Position = "position";
    private const string m_Size = "size";

    public static void Serialize_Rect(Rect rect, XmlDocument xml_document, XmlNode xml_node_rect)
    {
        Vector2_Serializer.Serialize_Vector2(xml_document, xml_node_rect, m_Position, rect.position, Vector2.zero);
        Vector2_Serializer.Serialize_Vector2(xml_document, xml_node_rect, m_Size, rect.size, Vector2.one);
    }
    public static Rect Deserialize_Rect(XmlNode xml_node_rect)
    {
        // The same names and defaults must be kept here as in Serialize_Rect for a saved rect to
        // read back.
        return new Rect(
            Vector2_Serializer.Deserialize_Vector2(xml_node_rect, m_Position, Vector2.zero),
            Vector2_Serializer.Deserialize_Vector2(xml_node_rect, m_Size, Vector2.one)
        );
    }
}
