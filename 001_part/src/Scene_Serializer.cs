/*
 * Writes the Scene root element with the active scene's name and loads scenes during
 * deserialization. A loader coroutine supplied by the caller is used when given. Otherwise a
 * single-mode LoadSceneAsync is polled until done, with m_Switching_Scenes set for its duration.
 */
using System.Collections;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scene_Serializer
{
    private const string m_Scene = "Scene";
    private const string m_Name = "name";

    /// <summary>
    /// True only while the built-in loader runs; a caller-supplied loader never sets it.
    /// </summary>
    public static bool m_Switching_Scenes = false;

    public static XmlElement Serialize_Scene(XmlDocument xml_document)
    {
        XmlElement xml_element_scene = xml_document.CreateElement(m_Scene);
        xml_element_scene.SetAttribute(m_Name, SceneManager.GetActiveScene().name);

        // Becomes the document's root element; XmlDocument throws if the document already has one,
        // so each save needs a fresh document.
        xml_document.AppendChild(xml_element_scene);
        return xml_element_scene;
    }

    public static IEnumerator Deserialize_Scene(XmlElement xml_element_Scene, System.Func<string, IEnumerator> load_scene)
    {
        return Load_Scene(xml_element_Scene.GetAttribute(m_Name), load_scene);
    }

    public static IEnumerator Load_Scene(string scene_name, System.Func<string, IEnumerator> load_scene)
    {
        if (load_scene == null)
        {
            return Load_Scene(scene_name);
        }
        return load_scene(scene_name);
    }

    private static IEnumerator Load_Scene(string scene_name)
    {
        /* Switch to actual deserialized scene */
        m_Switching_Scenes = true;
        AsyncOperation async_operation = SceneManager.LoadSceneAsync(scene_name);
        // Polled once per frame until the load completes.
        while (!async_operation.isDone)
        {
            yield return null;
        }
        m_Switching_Scenes = false;
    }
}
