using UnityEngine;

/// <summary>
/// Toggle the project FPS options.
/// </summary>
public class FPS_Counter_Hotkey : Hotkey
{
    /// <summary>
    /// The FPS counter we are toggling.
    /// </summary>
    protected FPS_Counter m_FPS_Counter = null;



    /// <summary>
    /// Creates the hotkey.
    /// </summary>
    public FPS_Counter_Hotkey( KeyCode keyName )
    {
        m_Key_Code = keyName;
        
        // Passing true also finds a counter on an inactive object, so the toggle works even when
        // the counter starts hidden.
        m_FPS_Counter = Object.FindObjectOfType<FPS_Counter>( true );
    }



    public override void OnKeyPressed()
    {
        m_FPS_Counter.enabled = !m_FPS_Counter.enabled;
    }
}
