using UnityEngine;



/// <summary>
/// Change the game speed.
/// </summary>
public class GameSpeedHotkey : IngameHotkey
{
    /// <summary>
    /// The available game speeds.
    /// </summary>
    protected readonly static float[] m_GameSpeeds = new float[] { 0.25f, 0.5f, 1f, 2f, 4f, 6f };

    /// <summary>
    /// The currently selected game speed.
    /// </summary>
    protected static int m_GameSpeed = System.Array.IndexOf( m_GameSpeeds, 1f );

    /// <summary>
    /// While paused the game stands still whatever speed is selected.
    /// </summary>
    protected static bool m_Paused;



    /// <summary>
    /// Creates the hotkey when a level starts, which runs: a pause is not carried into it.
    /// </summary>
    public GameSpeedHotkey( KeyCode keyName )
    {
        m_Key_Code = keyName;
        m_Paused = false;
        Update_GameSpeed();
    }



    /// <summary>
    /// Cycles through the speeds and wraps: after 6x the next press returns to 0.25x.
    /// </summary>
    public override void OnKeyPressed_Ingame()
    {
        // Select next game speed.
        m_GameSpeed = ( m_GameSpeed + 1 ) % m_GameSpeeds.Length;

        Update_GameSpeed();
    }

    /// <summary>
    /// Updates the applied game speed.
    /// </summary>
    public static void Update_GameSpeed()
    {
        // The index is static, so all instances share one selected speed. It starts at the 1x
        // entry, index 2.
        Time.timeScale = m_Paused ? 0f : m_GameSpeeds[ m_GameSpeed ];
    }

    /// <summary>
    /// Pauses a running game and resumes a paused one at the selected speed.
    /// </summary>
    public static void Toggle_Pause()
    {
        m_Paused = !m_Paused;

        Update_GameSpeed();

        // The pause sign over the game view follows the pause.
        Object.FindObjectOfType<PauseController>(true)?.SetPaused(m_Paused);
    }
}
