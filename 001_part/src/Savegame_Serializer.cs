/*
 * Drives a whole save and load. Saving turns RandomRange off, adds the XML declaration and the
 * Scene root, writes variables, frame count, Random state and the maps, then turns RandomRange
 * back on. Loading is a coroutine: it switches to the loading screen, reads variables, loads the
 * saved scene and restores the frame count. It then destroys leftover prefab instances, rebuilds
 * the maps and finalizes GUIDs, and only then clears the deserializing flag, re-enables
 * RandomRange and restores the Random state. Unloading the loading screen is a separate coroutine
 * the caller runs afterwards.
 */
using System.Collections;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Savegame_Serializer
{
    private const string m_Scene_Loading_Screen = "LoadingScreen";

    public static void Serialize_Savegame(XmlDocument xml_document)
    {
        //~~~~~~~~~~ Disable Super-Procedural generation ~~~~~~~~~~//
        RandomRange.enabled = false;

        /* Declaration */
        xml_document.InsertBefore(xml_document.CreateXmlDeclaration("1.0", "UTF-8", null), xml_document.DocumentElement);

        /* Scene */
        XmlElement xml_node_scene = Scene_Serializer.Serialize_Scene(xml_document);

        /* Variables_Save */
        Variables_Save_Serializer.Serialize_Variables_Save(xml_document, xml_node_scene);

        /* FrameCount */
        FrameCount_Serializer.Serialize_FrameCount(xml_node_scene);

        /* Unity Random */
        Random_Serializer.Serialize_Random_State(xml_document, xml_node_scene);

        /* BasicMaps */
        BasicMap_Serializer.Serialize_BasicMap(xml_document, xml_node_scene);

        /* SuperMaps */
        SuperMaps_Serializer.Serialize_SuperMaps(xml_document, xml_node_scene);

        // Reached only if every step above returns normally.
        RandomRange.enabled = true;
    }

    public static IEnumerator Deserialize_Savegame(XmlDocument xml_document, System.Func<string, IEnumerator> load_scene)
    {
        //~~~~~~~~~~ Disable Super-Procedural generation ~~~~~~~~~~//
        RandomRange.enabled = false;


        // Set before any scene load so SerializedMonoBehaviour code running during the load can
        // see that deserialization is under way.
        SerializedMonoBehaviour.m_IsDeserializing = true;

        /* Switch to LoadingScreen */
        yield return Scene_Serializer.Load_Scene(m_Scene_Loading_Screen, load_scene);

        // The document element is the Scene element that Serialize_Scene appended as the root.
        XmlElement xml_element_Scene = xml_document.DocumentElement;

        /* Variables_Save */
        Variables_Save_Serializer.Deserialize_Variables_Save(xml_element_Scene);

        /* Scene */
        yield return Scene_Serializer.Deserialize_Scene(xml_element_Scene, load_scene);

        // Restored after the saved scene has finished loading.
        FrameCount_Serializer.Deserialize_FrameCount(xml_element_Scene);

        /* Destroy leftover PrefabInstances */
        SerializedPrefabInstance[] prefabinstances = GameObject.FindObjectsOfType<SerializedPrefabInstance>(true);
        // FindObjectsOfType with true also returns inactive objects, so hidden prefab instances
        // are destroyed too; the maps below are expected to recreate what the save holds.
        for(int i = 0; i < prefabinstances.Length; i++)
        {
            // The instance carrying Variables_Save is kept, since its variables were just
            // deserialized into it.
            if (prefabinstances[i].gameObject != Variables_Save.Get_Variables_Save().gameObject)
            {
                GUID_Manager.Destroy_Serialized_Immediate(prefabinstances[i]);
            }
        }

        /* BasicMaps */
        BasicMap_Serializer.Deserialize_BasicMap(xml_document, xml_element_Scene);

        /* SuperMaps */
        SuperMaps_Serializer.Deserialize_SuperMaps(xml_document, xml_element_Scene);

        /* Finalize deserialization */
        GUID_Manager.Finalize_Deserialization();
        SerializedMonoBehaviour.m_IsDeserializing = false;

        //~~~~~~~~~~ Reenable Super-Procedural generation ~~~~~~~~~~//
        RandomRange.enabled = true;
        // Restored last so Random calls made by the loading steps above cannot advance the saved
        // state.
        Random_Serializer.Deserialize_Random_State(xml_element_Scene);
    }

    /// <summary>
    /// Callers must run this separately once loading has finished. Without a custom loader the
    /// single-mode load has already unloaded the loading screen, and there is nothing to wait for.
    /// </summary>
    public static IEnumerator Unload_Loading_Screen()
    {
        // UnloadSceneAsync returns null when the scene is not loaded, which the loop condition
        // treats as already done.
        AsyncOperation async_operation = SceneManager.UnloadSceneAsync(m_Scene_Loading_Screen);
        while (async_operation != null && !async_operation.isDone)
        {
            yield return null;
        }
    }
}
