/// <summary>
/// Cheat Victory / Defeat.
/// </summary>
public class VictoryHotkey : IngameHotkey
{
    /// <summary>
    /// The victory/defeat action.
    /// </summary>
    protected Trigger_Action m_Trigger_Action = null;

    /// <summary>
    /// True if it's a victory.
    /// </summary>
    protected bool m_Victory = false;



    /// <summary>
    /// Creates the hotkey.
    /// </summary>
    public VictoryHotkey( UnityEngine.KeyCode keyName, bool victory )
    {
        m_Key_Code = keyName;

        m_Victory = victory;

        // Looked up once here, so an action added to the scene later is not used.
        if( victory )
        {
            m_Trigger_Action = UnityEngine.Object.FindObjectOfType<Trigger_Action_Victory>();
        }
        else
        {
            m_Trigger_Action = UnityEngine.Object.FindObjectOfType<Trigger_Action_Defeat>();
        }
    }



    public override void OnKeyPressed_Ingame()
    {
        // Null when the scene had no matching action at creation. The key then does nothing.
        if( m_Trigger_Action != null )
        {
            m_Trigger_Action.Action( null );
        }
    }
}
