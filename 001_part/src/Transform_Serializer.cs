/*
 * Saves and restores a Transform's local position, rotation and scale as named entries. Position
 * and scale carry defaults of (0,0,0) and (1,1,1), while rotation has none. The two-argument
 * Deserialize_Component is the interface member the reflective lookup calls, and it reads
 * everything. RectTransform_Serializer calls the three-argument overload with false to skip
 * position.
 */
using System.Xml;
using UnityEngine;

public class Transform_Serializer : IComponentSerializer<Transform>
{
    protected static readonly Vector3 m_Position_Default = Vector3.zero;
    protected static readonly Vector3 m_Scale_Default = Vector3.one;

    protected const string m_Position_Name = "localPosition";
    protected const string m_Rotation_Name = "localRotation";
    protected const string m_Scale_Name = "localScale";

    public virtual void Serialize_Component(Transform transform, XmlDocument xml_document, XmlElement xml_element_transform)
    {
        Vector3_Serializer.Serialize_Vector3(xml_document, xml_element_transform, m_Position_Name, transform.localPosition, m_Position_Default);
        Quaternion_Serializer.Serialize_Quaternion(xml_document, xml_element_transform, m_Rotation_Name, transform.localRotation);
        Vector3_Serializer.Serialize_Vector3(xml_document, xml_element_transform, m_Scale_Name, transform.localScale, m_Scale_Default);
    }
    public virtual void Deserialize_Component(Transform transform, XmlElement xml_element_transform)
    {
        // Always restores position, as for a plain Transform.
        Deserialize_Component(transform, xml_element_transform, true);
    }
    public virtual void Deserialize_Component(Transform transform, XmlElement xml_element_transform, bool deserialize_position)
    {
        // False is passed for a RectTransform, whose anchored position has already been set.
        if (deserialize_position)
        {
            transform.localPosition = Vector3_Serializer.Deserialize_Vector3(xml_element_transform, m_Position_Name, m_Position_Default);
        }
        transform.localRotation = Quaternion_Serializer.Deserialize_Quaternion(xml_element_transform, m_Rotation_Name);
        transform.localScale = Vector3_Serializer.Deserialize_Vector3(xml_element_transform, m_Scale_Name, m_Scale_Default);
    }
}
