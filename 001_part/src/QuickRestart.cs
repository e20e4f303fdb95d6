using UnityEngine.SceneManagement;

/// <summary>
/// Hotkey to restart the current level.
/// </summary>
public class QuickRestart : IngameHotkey
{
    /// <summary>
    /// The scene to load to reload the map.
    /// </summary>
    protected const string m_Loading_Screen = "LoadingScreen";



    /// <summary>
    /// Creates the hotkey.
    /// </summary>
    public QuickRestart( UnityEngine.KeyCode keyName )
    {
        m_Key_Code = keyName;
    }



    public override void OnKeyPressed_Ingame()
    {
        // Restarting loads the loading screen scene instead of reloading the map scene itself.
        SceneManager.LoadScene( m_Loading_Screen );
    }
}
