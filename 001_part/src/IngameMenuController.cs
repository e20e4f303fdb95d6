using UnityEngine;

/// <summary>
/// The in-game menu: the pause, save and load panels under the level's user interface. At most one
/// panel is open; while one is, the game is paused and in-game input is ignored. Closing the menus
/// resumes the game at the chosen game speed.
/// </summary>
public class IngameMenuController : MonoBehaviour
{
    protected static IngameMenuController m_Instance;

    [SerializeField] protected GameObject m_Pause_Menu;
    [SerializeField] protected GameObject m_Save_Menu;
    [SerializeField] protected GameObject m_Load_Menu;

    protected virtual void Awake()
    {
        m_Instance = this;
    }

    public static bool Is_Menu_Active()
    {
        return Is_Pause_Opened() || Is_Save_Opened() || Is_Load_Opened();
    }

    public static bool Is_Pause_Opened()
    {
        return m_Instance != null && m_Instance.m_Pause_Menu.activeSelf;
    }

    public static bool Is_Save_Opened()
    {
        return m_Instance != null && m_Instance.m_Save_Menu.activeSelf;
    }

    public static bool Is_Load_Opened()
    {
        return m_Instance != null && m_Instance.m_Load_Menu.activeSelf;
    }

    public static void Open_Pause_Menu()
    {
        Open(m_Instance?.m_Pause_Menu);
    }

    public static void Open_Save_Menu()
    {
        Open(m_Instance?.m_Save_Menu);
    }

    public static void Open_Load_Menu()
    {
        Open(m_Instance?.m_Load_Menu);
    }

    /// <summary>
    /// Closes every panel and lets the game run again.
    /// </summary>
    public static void Close_Menus()
    {
        if (m_Instance != null)
        {
            m_Instance.m_Pause_Menu.SetActive(false);
            m_Instance.m_Save_Menu.SetActive(false);
            m_Instance.m_Load_Menu.SetActive(false);
        }

        GameSpeedHotkey.Update_GameSpeed();
    }

    protected static void Open(GameObject menu)
    {
        if (menu == null)
        {
            return;
        }

        Close_Menus();
        Time.timeScale = 0f;
        // The panel's OnEnable builds its content, so it is activated after the others are closed.
        menu.SetActive(true);

        // Whatever the cursor was doing in the level, such as a drag selection, is cancelled.
        foreach (GameObject root in menu.scene.GetRootGameObjects())
        {
            root.BroadcastMessage("Ingame_Menu_Opened", SendMessageOptions.DontRequireReceiver);
        }
    }
}
