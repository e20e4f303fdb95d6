/*
 * Deletes the savegame selected in a nearby SavegameListView when the confirm button is clicked,
 * then empties that list. Awake finds the list view under this object's grandparent, and the click
 * handler passes its selected path prefix to SavegameController.
 */
using UnityEngine;

public class DeleteGameButton : MonoBehaviour
{ // MonoBehaviour

    protected SavegameListView m_SavegameListView;

///////////
// AWAKE //

    protected virtual void Awake()
    { // Awake

        m_SavegameListView = transform.parent.parent.GetComponentInChildren<SavegameListView>();
    } // Awake

/////////////
// ON BUTTON

    // OnClick_Confirm_Delete //
    ////////////////////////////////////////////////////////
    public virtual void
    OnClick_Confirm_Delete()
    { // OnClick_Confirm_Delete
      // Execute delete-button.

        string path_prefix = m_SavegameListView.Get_Selected_Path_Prefix();

        // An empty prefix means no item is selected, so nothing is deleted, but the list is still
        // cleared.
        if (path_prefix != "")
            SavegameController.Delete_Savegame(path_prefix);

        m_SavegameListView.Clear_List();
    } // OnClick_Confirm_Delete
} // DeleteGameButton
