/// <summary>
/// In-game variant of the delete button. After the base delete, it closes all menus and reopens
/// either the save menu or the load menu. Awake records the choice once, after the base lookup: the
/// save menu is used when a SaveSavegameMenuController sits above this button.
/// </summary>
public class DeleteGameButton_Ingame : DeleteGameButton
{ // DeleteGameButton
    protected bool m_Is_Save_Dialog;

///////////
// AWAKE //

    protected override void Awake()
    { // Awake

        base.Awake();
        m_Is_Save_Dialog = GetComponentInParent<SaveSavegameMenuController>() != null;
    } // Awake

/////////////
// ON BUTTON

    // OnClick_Confirm_Delete //
    ////////////////////////////////////////////////////////
    public override void
    OnClick_Confirm_Delete()
    { // OnClick_Confirm_Delete
      // Execute delete-button.

        base.OnClick_Confirm_Delete();
        IngameMenuController.Close_Menus();

        if (m_Is_Save_Dialog)
            IngameMenuController.Open_Save_Menu();
        else
            IngameMenuController.Open_Load_Menu();
    } // OnClick_Confirm_Delete
} // DeleteGameButton_Ingame
