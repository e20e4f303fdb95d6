/*
 * Stores Unity's global Random state as JSON text in a RandomState element under the scene
 * element, and puts it back on load. The state is wrapped in a serializable class so JsonUtility
 * has an object with a field to write and overwrite.
 */
using UnityEngine;
using System.Xml;

public static class Random_Serializer
{
    private const string m_RandomState = "RandomState";

    [System.Serializable]
    private class RandomState
    {
        [SerializeField] public Random.State state;
    }

    public static void Serialize_Random_State(XmlDocument xml_document, XmlNode xml_node_scene)
    {
        XmlNode xml_node_random_state = xml_node_scene.AppendChild(xml_document.CreateElement(m_RandomState));
        RandomState random_state = new RandomState() { state = Random.state };
        xml_node_random_state.AppendChild(xml_document.CreateTextNode(JsonUtility.ToJson(random_state)));
    }
    
    public static void Deserialize_Random_State(XmlNode xml_node_Scene)
    {
        RandomState random_state = new RandomState();
        // Expects a RandomState element whose first child is a text node; a save without one makes
        // this line throw.
        JsonUtility.FromJsonOverwrite(((XmlText)xml_node_Scene.SelectSingleNode(".//"+m_RandomState).FirstChild).InnerText, random_state);
        Random.state = random_state.state;
    }
}
