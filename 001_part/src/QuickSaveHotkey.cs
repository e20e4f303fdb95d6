using UnityEngine;

/// <summary>
/// Create a savegame.
/// </summary>
public class QuicksaveHotkey : IngameHotkey
{
    /// <summary>
    /// Creates the hotkey.
    /// </summary>
    public QuicksaveHotkey( KeyCode keyName )
    {
        m_Key_Code = keyName;
    }



    public override void OnKeyPressed_Ingame()
    {
        // Ignored while a save or load is running, so two never overlap.
        if( SavegameController.Is_Saving_Or_Loading() )
        {
            return;
        }

        // Hotkey is not a MonoBehaviour, so another object runs the coroutine.
        Variables_Save.Get_Variables_Save()
            .StartCoroutine( SavegameController.Quicksave() );
    }
}
