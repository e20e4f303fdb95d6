using UnityEngine;

/// <summary>
/// A hotkey.
/// </summary>
public abstract class Hotkey
{
    /// <summary>
    /// The maximum time between two presses to detect a double press.
    /// </summary>
    protected static float m_Time_To_Wait = .5f;

    /// <summary>
    /// The key that is pressed.
    /// </summary>
    protected KeyCode m_Key_Code = KeyCode.None;

    /// <summary>
    /// When was the last key press (in unscaled time.)
    /// </summary>
    protected float m_Last_Press_Time = 0f;



    /// <summary>
    /// Called when the hotkey is pressed.
    /// </summary>
    public abstract void OnKeyPressed();

    /// <summary>
    /// Called when the hotkey is pressed again soon after.
    /// </summary>
    public virtual void OnKeyDoublePressed()
    {
    }



    /// <summary>
    /// Checks for the input key and calls the appropriate functions.
    /// </summary>
    public virtual void Update()
    {
        // Ignore this key.
        if( !Input.GetKeyDown( m_Key_Code ) )
        {
            // Only the frame the key goes down counts, so holding the key never repeats. A press
            // within 0.5s of unscaled time after the previous one runs OnKeyPressed and then
            // OnKeyDoublePressed. Pause and game speed don't affect this timing.
            return;
        }

        // Get current time.
        float current_time = Time.unscaledTime;

        // Call key input function.
        OnKeyPressed();

        // Check time.
        if( current_time - m_Last_Press_Time <= m_Time_To_Wait )
        {
            // Call double key input function.
            OnKeyDoublePressed();
        }

        // Save current time.
        m_Last_Press_Time = current_time;
    }
}
