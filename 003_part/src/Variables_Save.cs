using UnityEngine;
using UnityEngine.SceneManagement;

/* Variables_Save persists for the whole game instance
 * Don't destroy Variables_Save when loading a new scene, as it persists for the whole game instance
 * The components of Variables_Save are used to save state that persists across multiple scenes
 */
public enum Difficulty
{
    Easy, Medium, Hard
}
public class Variables_Save : JsonSerializedMonoBehaviour
{
    protected static Variables_Save m_Variables_Save;
    protected virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);

        Check_Multiple_Variables_Save();
    }
    /// <summary>
    /// Must run in a scene without GUID_Manager too, so a temporary one is made just for the
    /// instantiation.
    /// </summary>
    public static void Create_Variables_Save(GameObject prefab)
    {
        if (m_Variables_Save != null)
        {
            return;
        }

        GameObject external_instantiator = null;
        if (FindObjectOfType<GUID_Manager>() == null)
        {
            external_instantiator = new GameObject();
            external_instantiator.AddComponent<GUID_Manager>().Set_Global_Reference();
        }

        // Awake of the prefab and its children runs inside this call, before m_Variables_Save is
        // assigned, so Get_* accessors return null or throw during that Awake.
        m_Variables_Save = GUID_Manager.Instantiate_Serialized(prefab, null).GetComponent<Variables_Save>();

        if (external_instantiator != null)
        {
            // Immediate destruction means the temporary manager is already gone for any
            // FindObjectOfType later in the same frame.
            DestroyImmediate(external_instantiator);
        }
    }
    public static Variables_Save Get_Variables_Save()
    {
        return m_Variables_Save;
    }
    /// <summary>
    /// Only logs; the duplicate is not destroyed. Only root objects are checked: those of the scene
    /// that keeps the lasting one, where Awake has moved the new one too, or of the active scene
    /// before there is one.
    /// </summary>
    protected static void Check_Multiple_Variables_Save()
    {
        bool variables_save_found = false;
        foreach (GameObject root_object in (m_Variables_Save != null ? m_Variables_Save.gameObject.scene : SceneManager.GetActiveScene()).GetRootGameObjects())
        {
            if (root_object.TryGetComponent(out Variables_Save variables_save))
            {
                if (variables_save_found)
                {
                    Debug.LogError("A second Variables_Save was instantiated, but there should be at most one per scene");
                    return;
                }
                variables_save_found = true;
            }
        }
    }
}

[System.Serializable]
public struct Statistics_Tracker_Data
{
    [ReadOnly]
    public float m_GameTime;
    [ReadOnly]
    public int m_Units_Killed;
    [ReadOnly]
    public int m_Units_Lost;
    [ReadOnly]
    public int m_Resources_Started_With;
    [ReadOnly]
    public int m_Resources_Harvested;
    [ReadOnly]
    public int m_Resources_Spent;
}
