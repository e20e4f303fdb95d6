/*
 * Disables and greys out a button while the SavegameListView has no selection, and re-enables it
 * when the list view reports a pick. Awake captures the text's original colour as the enabled
 * colour, so Awake must run before any Set_Enabled call.
 */
using UnityEngine;
using UnityEngine.UI;

public class SavegameSelectionDependentButton : MonoBehaviour
{ // MonoBehaviour
    /// <summary>
    /// Dark green text marks the disabled state.
    /// </summary>
    protected readonly Color    m_Text_Color_Disabled     = new Color(0, 0.4F, 0);

    protected Button            m_Button;
    protected Text              m_Text;
    protected SavegameListView  m_SavegameListView;
    protected Color             m_Text_Color_Enabled;

///////////
// AWAKE //

    protected virtual void Awake()
    { // Awake

        m_Button                  = GetComponent<Button>();
        m_Text                    = GetComponentInChildren<Text>();
        // Saved so that disabling can be undone with the colour set in the scene.
        m_Text_Color_Enabled      = m_Text.color;

        // The list view must be a descendant of this button's grandparent.
        m_SavegameListView        = transform.parent.parent.GetComponentInChildren<SavegameListView>();
    } // Awake

//////////////
// ENABLED/DISABLED

    // OnEnable //
    //////////////////////////////////////////////////////////
    protected virtual void
    OnEnable()
    { // OnEnable

        // Disable button if no element is selected (yet).
        Set_Enabled(m_SavegameListView.Get_Selected_Path_Prefix() != "");
    } // OnEnable

////////////////
// EVENT DISPATCHER

    // On_Savegame_Selected //
    ///////////////////////////////////////////////////////////////
    public virtual void
    On_Savegame_Selected()
    { // On_Savegame_Selected

        // In this class, only OnEnable can disable the button again, based on the selection at
        // that moment.
        Set_Enabled(true);
    } // On_Savegame_Selected

    // Set_Enabled //
    /////////////////////////////////////////////////////////
    protected virtual void
    Set_Enabled(bool enabled)
    { // Set_Enabled
      // Enable or disable button.

        m_Button.enabled          = enabled;
        // Disabling the Button component stops clicks from being handled; the text colour is the
        // visible cue.
        m_Text.color              = enabled ? m_Text_Color_Enabled : m_Text_Color_Disabled;
    } // Set_Enabled
} // SavegameSelectionDependentButton
