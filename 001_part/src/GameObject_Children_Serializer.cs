/*
 * Saves and restores the hierarchy below a SerializedGameObject. On save, each child carrying
 * SerializedGameObject is written either as a PrefabInstance wrapper or as a plain GameObject
 * element, and other children are not written. On load, each XML child either instantiates a
 * prefab or overwrites an existing child found by its childID. It is then moved to its XML
 * position among its siblings. The parent's next-child-ID counter is put back, and serialized
 * children whose IDs were not listed are destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

public static class GameObject_Children_Serializer
{
    private const string m_Children = "Children";
    private const string m_ChildID = "childID";

    public static void Serialize_Children(SerializedGameObject serialized_gameObject_parent, XmlDocument xml_document, XmlNode xml_node_gameObject)
    {
        // An object with no transform children gets no Children element at all.
        if(serialized_gameObject_parent.transform.childCount == 0)
        {
            return;
        }

        XmlNode xml_node_children = xml_node_gameObject.AppendChild(xml_document.CreateElement(m_Children));
        foreach(Transform child in serialized_gameObject_parent.transform)
        {
            if(child.TryGetComponent<SerializedGameObject>(out SerializedGameObject serialized_gameObject))
            {
                if (!PrefabInstance_Serializer.Serialize_PrefabInstance(serialized_gameObject, xml_document, xml_node_children))
                {
                    /* No prefabinstance. Save object normally */
                    GameObject_Data_Serializer.Serialize_GameObject_Data(serialized_gameObject, xml_document, xml_node_children);
                }
            }
        }
        // Reached when children exist but none carries SerializedGameObject.
        if (!xml_node_children.HasChildNodes)
        {
            /* Do not save empty xml node */
            xml_node_gameObject.RemoveChild(xml_node_children);
        }
    }
    public static void Deserialize_Children(SerializedGameObject serialized_gameObject_parent, XmlNode xml_node_gameObject)
    {
        // Null when the object was saved without children; the loop condition below handles that,
        // and the cleanup loop then destroys every serialized child.
        XmlNode xml_node_children = xml_node_gameObject.SelectSingleNode(".//Children");
        // Read before the loop so Set_NextChildID can put it back afterwards, whatever the
        // instantiations in between do to the counter.
        int next_child_id = serialized_gameObject_parent.Get_NextChildID();
        HashSet<int> child_ids = new HashSet<int>();

        /* Overwrite data of existing child objects and instantiate nonexistent children */
        for (int i = 0; xml_node_children != null && i < xml_node_children.ChildNodes.Count; i++)
        {
            // Every child node is cast to an element, so a text or comment node inside Children
            // throws an InvalidCastException.
            XmlElement xml_node_child = (XmlElement)xml_node_children.ChildNodes[i];
            SerializedPrefabInstance prefabinstance = PrefabInstance_Serializer.Deserialize_PrefabInstance(serialized_gameObject_parent, xml_node_child);

            int childID = 0;
            // For a prefab the childID sits on the nested GameObject element, the PrefabInstance's
            // first child, and Set_ChildID replaces the ID the fresh instance was given.
            if (prefabinstance != null)
            {
                /* Overwrite prefab instance */
                childID = Int_Serializer.Parse(((XmlElement)xml_node_child.FirstChild).GetAttribute(m_ChildID));
                prefabinstance.Set_ChildID(childID);
                // The XML position becomes the sibling index, so the third listed child gets index
                // 2, reproducing the saved order of serialized children.
                prefabinstance.transform.SetSiblingIndex(i);
            }
            else
            {
                /* Overwrite deserializable object */
                childID = Int_Serializer.Parse(xml_node_child.GetAttribute(m_ChildID));
                SerializedGameObject serialized_child = serialized_gameObject_parent.Get_Child_By_Id(childID);
                GameObject_Data_Serializer.Deserialize_GameObject_Data(serialized_child, xml_node_child);
                serialized_child.transform.SetSiblingIndex(i);
            }
            child_ids.Add(childID);
        }

        /* Reassign original childID */
        serialized_gameObject_parent.Set_NextChildID(next_child_id);

        /* Iterate backwards, to nicely destroy in hierarchy ordering */
        for (int i = serialized_gameObject_parent.transform.childCount - 1; i >= 0; i--)
        {
            // Newly instantiated prefab instances had their IDs added to child_ids above, so they
            // survive this pass.
            Transform child_transform = serialized_gameObject_parent.transform.GetChild(i);
            // Children without SerializedGameObject are not saved, so they are left as they are.
            if (child_transform.TryGetComponent(out SerializedGameObject serialized_gameObject_child) && !child_ids.Contains(serialized_gameObject_child.Get_ChildID()))
            {
                /* Child node is not listed in childNodes of xml node child. Destroy it */
                GUID_Manager.Destroy_Serialized_Immediate(child_transform);
            }
        }
    }
}
