using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Saves under the title in the input field, and asks for confirmation first when an existing
/// savegame is selected.
/// </summary>
public class SaveGameButton : MonoBehaviour
{ // MonoBehaviour

    protected InputField            m_InputField;
    protected SavegameListView      m_SavegameListView;
    protected Confirmation_Replace_Panel m_Confirmation_Replace_Panel;
    protected NewSaveGame_Panel m_NewSaveGame_Panel;

///////////
// AWAKE //

    protected virtual void Awake()
    { // Awake

        SaveSavegameMenuController parent = GetComponentInParent<SaveSavegameMenuController>();

        // Passing true also finds inactive children, because the panels may be hidden when Awake
        // runs.
        m_InputField              = parent.GetComponentInChildren<InputField>(true);
        m_Confirmation_Replace_Panel   = parent.GetComponentInChildren<Confirmation_Replace_Panel>(true);
        m_NewSaveGame_Panel = parent.GetComponentInChildren<NewSaveGame_Panel>(true);
        m_SavegameListView        = parent.GetComponentInChildren<SavegameListView>(true);
    } // Awake

/////////////
// ON LIST //

    // On_Savegame_Selected //
    /////////////////////////////////////////////////////////////////////////////
    public virtual void
    On_Savegame_Selected(string title)
    { // On_Savegame_Selected
      // A new savegame was selected. Fill the title of this gamesave into input field.

        m_InputField.text = title;
    } // On_Savegame_Selected

//////////////////
// ON BUTTONS   //

    // OnClick_Save //
    //////////////////////////////////////////////////////
    public virtual void
    OnClick_Save()
    { // OnClick_Save
      // Execute "Save"-button.  If title is new then save game, else ask for confirmation.

        if (m_SavegameListView.Get_Selected_Path_Prefix() != "")
            Open_Replace_Confirmation();
        else
            OnClick_Save_New();
    } // OnClick_Save

    // Open_Replace_Confirmation //
    /////////////////////////////////////////////////////////
    protected virtual void
    Open_Replace_Confirmation()
    { // Open_Replace_Confirmation
      // Open the corresponding confirmation panel.

        if (SavegameController.Is_Saving_Or_Loading())
            return;

        // The new-save panel is hidden before the replace panel is shown, so only one of the two
        // is visible at a time.
        m_NewSaveGame_Panel.gameObject.SetActive(false);
        m_Confirmation_Replace_Panel.gameObject.SetActive(true);
    } // Open_Replace_Confirmation

    // OnClick_Save_New //
    ///////////////////////////////////////////////////////////
    public virtual void
    OnClick_Save_New()
    { // OnClick_Save_New
      // Save game with the selected title and close the menu.

        if (SavegameController.Is_Saving_Or_Loading())
            return;

        m_SavegameListView.Clear_List();
        IngameMenuController.Close_Menus();

        // Leading and trailing spaces are trimmed from the title, so " A " is saved as "A". The
        // coroutine runs on Variables_Save because this menu has just been closed.
        Variables_Save.Get_Variables_Save().StartCoroutine(SavegameController.Save_Savegame(m_InputField.text.Trim()));
    } // OnClick_Save_New

    // OnClick_Save_Replace //
    /////////////////////////////////////////////////////////////
    public virtual void
    OnClick_Save_Replace()
    { // OnClick_Save_Replace
      // User has confirmed replacing a savegame.

        if (SavegameController.Is_Saving_Or_Loading())
            return;

        // The old savegame is deleted before the new save starts, so the replaced entry is gone
        // even if the new save fails.
        if (m_SavegameListView.Get_Selected_Path_Prefix() != "")
            SavegameController.Delete_Savegame(m_SavegameListView.Get_Selected_Path_Prefix());

        OnClick_Save_New();
    } // OnClick_Save_Replace

    // OnClick_Close //
    //////////////////////////////////////////////////////
    public virtual void
    OnClick_Close()
    { // OnClick_Close
      // Execute "Close"-button.

        m_SavegameListView.Clear_List();
    } // OnClick_Close
} // SaveGameButton
