using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Variables_Save_Serializer
{
    private const string m_Variables_Save = "Variables_Save";

    /// <summary>
    /// Writes the Variables_Save object's data under a Variables_Save element beneath the scene
    /// node.
    /// </summary>
    public static void Serialize_Variables_Save(XmlDocument xml_document, XmlNode xml_node_scene)
    {
        // Create Variables_Save node.
        XmlNode xml_node_Variables_Save = xml_node_scene.AppendChild(xml_document.CreateElement(m_Variables_Save));
        GameObject_Data_Serializer.Serialize_GameObject_Data(Get_Variables_Save(), xml_document, xml_node_Variables_Save);
    }


    public static void Deserialize_Variables_Save(XmlNode xml_node_scene)
    {
        // Ensure handled GUIDs are unique while parsing Variables_Save.
        GameObject container = new GameObject();
        // A temporary GUID_Manager is registered as the global one for the time of this parse and
        // destroyed at the end.
        container.AddComponent<GUID_Manager>().Set_Global_Reference();


        // Some objects may need the GUID_Manager to properly serialize themselves.
        // However, the Variables_Save object isn't instantiated, and if not in Start()
        // the GUID_Manager instance ref may be still null while being deserialized.
        // -> Try parsing GUIDs as early as possible.
        foreach (SerializedGameObject serialized_game_object in Get_Variables_Save().GetComponentsInChildren<SerializedGameObject>(true))
        {
            // Inactive children are included, so their GUIDs are registered before any reference
            // to them is resolved.
            serialized_game_object.Register_GUID();
        }

        // Deserialize variables_Save.
        XmlNode xml_node_Variables_Save = xml_node_scene.SelectSingleNode(".//Variables_Save");
        // A missing Variables_Save element makes this line throw, and the temporary container is
        // then never destroyed.
        GameObject_Data_Serializer.Deserialize_GameObject_Data(Get_Variables_Save(), xml_node_Variables_Save.FirstChild);

        GameObject.DestroyImmediate(container);
    }


    private static SerializedGameObject Get_Variables_Save()
    {
        return Variables_Save.Get_Variables_Save().GetComponent<SerializedGameObject>();
    }
}
