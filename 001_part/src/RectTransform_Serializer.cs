/*
 * Saves and restores a RectTransform's layout, found by Component_Serializer's lookup for the
 * exact RectTransform type. Seven layout properties are written as named vector entries, each
 * paired with a default, and the Transform part is then handed to Transform_Serializer. Loading
 * reads them in the same order, but asks Transform_Serializer to skip local position, because
 * anchoredPosition3D has already placed the rect.
 */
using System.Xml;
using UnityEngine;

public class RectTransform_Serializer : IComponentSerializer<RectTransform>
{
    /// <summary>
    /// Each default is passed under the same name on both save and load, so each pair must stay in
    /// step.
    /// </summary>
    protected static readonly Vector3 m_Default_AnchoredPosition3D = Vector3.zero;
    protected static readonly Vector2 m_Default_AnchorMin = Vector2.zero;
    /// <summary>
    /// With anchorMin (0,0) and anchorMax (1,1) the rect's default anchors span the whole parent.
    /// </summary>
    protected static readonly Vector2 m_Default_AnchorMax = Vector2.one;
    protected static readonly Vector2 m_Default_SizeDelta = Vector2.zero;
    /// <summary>
    /// Vector2.one / 2 is (0.5, 0.5), the centre of the rect.
    /// </summary>
    protected static readonly Vector2 m_Default_Pivot = Vector2.one / 2.0f;
    protected static readonly Vector2 m_Default_OffsetMin = Vector2.zero;
    protected static readonly Vector2 m_Default_OffsetMax = Vector2.zero;

    protected const string m_Name_AnchoredPosition3D = "anchoredPosition3D";
    protected const string m_Name_AnchorMin = "anchorMin";
    protected const string m_Name_AnchorMax = "anchorMax";
    protected const string m_Name_SizeDelta = "sizeDelta";
    protected const string m_Name_Pivot = "pivot";
    protected const string m_Name_OffsetMin = "offsetMin";
    protected const string m_Name_OffsetMax = "offsetMax";

    public virtual void Serialize_Component(RectTransform rect_transform, XmlDocument xml_document, XmlElement xml_element_rect_transform)
    {
        Vector3_Serializer.Serialize_Vector3(xml_document, xml_element_rect_transform, m_Name_AnchoredPosition3D, rect_transform.anchoredPosition3D, m_Default_AnchoredPosition3D);
        Vector2_Serializer.Serialize_Vector2(xml_document, xml_element_rect_transform, m_Name_AnchorMin, rect_transform.anchorMin, m_Default_AnchorMin);
        Vector2_Serializer.Serialize_Vector2(xml_document, xml_element_rect_transform, m_Name_AnchorMax, rect_transform.anchorMax, m_Default_AnchorMax);
        Vector2_Serializer.Serialize_Vector2(xml_document, xml_element_rect_transform, m_Name_SizeDelta, rect_transform.sizeDelta, m_Default_SizeDelta);
        Vector2_Serializer.Serialize_Vector2(xml_document, xml_element_rect_transform, m_Name_Pivot, rect_transform.pivot, m_Default_Pivot);
        Vector2_Serializer.Serialize_Vector2(xml_document, xml_element_rect_transform, m_Name_OffsetMin, rect_transform.offsetMin, m_Default_OffsetMin);
        Vector2_Serializer.Serialize_Vector2(xml_document, xml_element_rect_transform, m_Name_OffsetMax, rect_transform.offsetMax, m_Default_OffsetMax);

        // Also writes localPosition, rotation and scale; the position entry is not read back for a
        // RectTransform.
        new Transform_Serializer().Serialize_Component(rect_transform, xml_document, xml_element_rect_transform);
    }
    public virtual void Deserialize_Component(RectTransform rect_transform, XmlElement xml_element_rect_transform)
    {
        rect_transform.anchoredPosition3D = Vector3_Serializer.Deserialize_Vector3(xml_element_rect_transform, m_Name_AnchoredPosition3D, m_Default_AnchoredPosition3D);
        rect_transform.anchorMin = Vector2_Serializer.Deserialize_Vector2(xml_element_rect_transform, m_Name_AnchorMin, m_Default_AnchorMin);
        rect_transform.anchorMax = Vector2_Serializer.Deserialize_Vector2(xml_element_rect_transform, m_Name_AnchorMax, m_Default_AnchorMax);
        rect_transform.sizeDelta = Vector2_Serializer.Deserialize_Vector2(xml_element_rect_transform, m_Name_SizeDelta, m_Default_SizeDelta);
        rect_transform.pivot = Vector2_Serializer.Deserialize_Vector2(xml_element_rect_transform, m_Name_Pivot, m_Default_Pivot);
        // offsetMin and offsetMax are set last; in Unity they are derived from anchoredPosition,
        // sizeDelta, anchors and pivot, and setting them rewrites sizeDelta and anchoredPosition,
        // so consistent saved values reproduce the same rect.
        rect_transform.offsetMin = Vector2_Serializer.Deserialize_Vector2(xml_element_rect_transform, m_Name_OffsetMin, m_Default_OffsetMin);
        rect_transform.offsetMax = Vector2_Serializer.Deserialize_Vector2(xml_element_rect_transform, m_Name_OffsetMax, m_Default_OffsetMax);

        // Passing false keeps the anchored position set above instead of overwriting it with the
        // saved localPosition.
        new Transform_Serializer().Deserialize_Component(rect_transform, xml_element_rect_transform, false);
    }
}
