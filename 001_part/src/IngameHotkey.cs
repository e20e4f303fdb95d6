/// <summary>
/// Hotkey that is only valid when the game is running, i.e. no menu is open.
/// </summary>
public abstract class IngameHotkey : Hotkey
{
    /// <summary>
    /// Called when the hotkey is pressed.
    /// </summary>
    public abstract void OnKeyPressed_Ingame();

    public override void OnKeyPressed()
    {
        // A press while a menu is open is dropped, not queued, but Update still records its time
        // for double-press detection.
        if( IngameMenuController.Is_Menu_Active() )
        {
            return;
        }

        OnKeyPressed_Ingame();
    }


    /// <summary>
    /// Called when the hotkey is pressed again soon after.
    /// </summary>
    public virtual void OnKeyDoublePressed_Ingame()
    {
    }

    public override void OnKeyDoublePressed()
    {
        // Double presses are held back by the same menu check.
        if( IngameMenuController.Is_Menu_Active() )
        {
            return;
        }

        OnKeyDoublePressed_Ingame();
    }
}
