using UnityEngine;

/// <summary>
/// Runs the Load and Close buttons of a load menu and reads the selection from the SavegameListView
/// among its children.
/// </summary>
public class LoadSavegameMenuController : MonoBehaviour
{ // MonoBehaviour

    protected SavegameListView m_SavegameListView;

///////////
// AWAKE //

    protected virtual void Awake()
    { // Awake

        m_SavegameListView = GetComponentInChildren<SavegameListView>();
    } // Awake

//////////////
// ONCLICKS //

    // OnClick_Load //
    ////////////////////////////////////////////////
    public virtual void
    OnClick_Load()
    { // OnClick_Load
      // Execute "Load"-button in Loadmenu.

        if (SavegameController.Is_Saving_Or_Loading())
            return;

        // The prefix is read before Clear_List, so the selection is already in hand when the list
        // items are destroyed.
        string path_prefix = m_SavegameListView.Get_Selected_Path_Prefix();
        m_SavegameListView.Clear_List();

        // If this Loadmenu is in the pause menu, then close IngameMenu.
        if (GetComponentInParent<IngameMenuController>() != null)
            IngameMenuController.Close_Menus();

        // Do not load if nothing was selected.
        if (path_prefix == "")
            return;

        // The coroutine runs on the Variables_Save object, so it keeps going after this menu is
        // closed and deactivated.
        Variables_Save.Get_Variables_Save().StartCoroutine(SavegameController.Load_Savegame(path_prefix));
    } // OnClick_Load

    // OnClick_Close //
    //////////////////////////////////////////////////////
    public virtual void
    OnClick_Close()
    { // OnClick_Close
      // Execute "Close"-button.

        m_SavegameListView.Clear_List();
    } // OnClick_Close
} // LoadSavegameMenuController
