using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The middle of the savegame panels (on the screen, as the in-game menu's).</summary>
    public static readonly Vector2 m_Panel_Center = new Vector2(840f, 540f);

    /// <summary>
    /// A savegame panel as the savegame scripts find their parts: the list (a grid of entries and
    /// the placeholder for none), the preview (picture and description), and the buttons, those
    /// that need a selection in a row of their own. The save panel has the title field and the save
    /// button, which the replace confirmation stands in for; the load panel the load button. Both
    /// have the delete button with its confirmation, and the close button. In a level, the panels
    /// belong to the in-game menu; elsewhere a load panel stands alone.
    /// </summary>
    static GameObject Build_Savegame_Panel(Transform parent, string name, bool save, bool in_level)
    {
        var panel = UI_Builder.Element(parent, name, m_Panel_Center, new Vector2(700f, 700f));
        var c = m_Panel_Center;
        if (save)
        {
            panel.AddComponent<SaveSavegameMenuController>();
            UI_Builder.Element(panel.transform, "Title", c + new Vector2(0f, 300f), new Vector2(500f, 50f)).AddComponent<InputField>();
        }
        else
        {
            panel.AddComponent<LoadSavegameMenuController>();
        }

        var list = UI_Builder.Element(panel.transform, "Savegame_List", c + new Vector2(-110f, 60f), new Vector2(460f, 360f));
        list.AddComponent<SavegameListView>();
        Inspector.Set(list.GetComponent<SavegameListView>(), "m_SavegameListItemPrefab", Assets.m_Savegame_List_Item);
        // The entries are saved objects, numbered by the grid.
        var grid = UI_Builder.Element(list.transform, "Grid", c + new Vector2(-110f, 240f), new Vector2(460f, 360f));
        // Anchored at its top edge, so the list grows downward as the script sizes it.
        ((RectTransform)grid.transform).pivot = new Vector2(0.5f, 1f);
        grid.AddComponent<SerializedGameObject>();
        grid.AddComponent<GridLayoutGroup>().cellSize = new Vector2(460f, 40f);
        UI_Builder.Text(list.transform, "Placeholder", c + new Vector2(-110f, 200f)).gameObject.AddComponent<SavegameListPlaceholder>();
        list.transform.Find("Placeholder").GetComponent<Text>().text = "No savegames";

        var preview = UI_Builder.Element(panel.transform, "Savegame_Preview", c + new Vector2(240f, 60f), new Vector2(200f, 360f));
        preview.AddComponent<SavegamePreview>();
        var picture = UI_Builder.Element(preview.transform, "Picture", c + new Vector2(240f, 180f), new Vector2(200f, 112f));
        picture.AddComponent<RawImage>();
        picture.AddComponent<AspectRatioFitter>();
        UI_Builder.Text(preview.transform, "Description", c + new Vector2(240f, 20f));

        var buttons = UI_Builder.Element(panel.transform, "Buttons", c + new Vector2(0f, -260f), new Vector2(700f, 80f));
        var delete_confirmation = UI_Builder.Element(panel.transform, "Delete_Confirmation_Panel", c + new Vector2(0f, -180f), new Vector2(700f, 80f));
        delete_confirmation.AddComponent<Delete_Confirmation_Panel>();
        if (in_level)
        {
            UI_Builder.Button<DeleteGameButton_Ingame>(delete_confirmation.transform, "Confirm_Delete", c + new Vector2(0f, -180f), nameof(DeleteGameButton.OnClick_Confirm_Delete));
        }
        else
        {
            UI_Builder.Button<DeleteGameButton>(delete_confirmation.transform, "Confirm_Delete", c + new Vector2(0f, -180f), nameof(DeleteGameButton.OnClick_Confirm_Delete));
        }
        delete_confirmation.GetComponentInChildren<Button>().onClick.AddPersistentListener(delete_confirmation, nameof(GameObject.SetActive), false);
        Selection_Button(buttons.transform, "Delete", c + new Vector2(0f, -260f)).onClick.AddPersistentListener(delete_confirmation, nameof(GameObject.SetActive), true);
        delete_confirmation.SetActive(false);

        Button close;
        if (save)
        {
            var new_save = UI_Builder.Element(panel.transform, "NewSaveGame_Panel", c + new Vector2(-230f, -340f), new Vector2(220f, 80f));
            new_save.AddComponent<NewSaveGame_Panel>();
            var save_button = UI_Builder.Button<SaveGameButton>(new_save.transform, "Save", c + new Vector2(-230f, -340f), nameof(SaveGameButton.OnClick_Save));
            var replace = UI_Builder.Element(panel.transform, "Confirmation_Replace_Panel", c + new Vector2(-230f, -340f), new Vector2(220f, 80f));
            replace.AddComponent<Confirmation_Replace_Panel>();
            var replace_button = UI_Builder.Button(replace.transform, "Replace", c + new Vector2(-230f, -340f), save_button, nameof(SaveGameButton.OnClick_Save_Replace));
            // Once confirmed, the panel gives way to the save button again.
            replace_button.onClick.AddPersistentListener(replace, nameof(GameObject.SetActive), false);
            replace_button.onClick.AddPersistentListener(new_save, nameof(GameObject.SetActive), true);
            replace.SetActive(false);
            close = UI_Builder.Button(panel.transform, "Close", c + new Vector2(230f, -340f), save_button, nameof(SaveGameButton.OnClick_Close));
        }
        else
        {
            var controller = panel.GetComponent<LoadSavegameMenuController>();
            Selection_Button(buttons.transform, "Load", c + new Vector2(-230f, -260f)).onClick.AddPersistentListener(controller, nameof(LoadSavegameMenuController.OnClick_Load));
            close = UI_Builder.Button(panel.transform, "Close", c + new Vector2(230f, -340f), controller, nameof(LoadSavegameMenuController.OnClick_Close));
        }
        if (in_level)
        {
            close.onClick.AddPersistentListener(close.gameObject.AddComponent<Resume_Button>(), nameof(Resume_Button.On_Click));
        }
        else
        {
            close.onClick.AddPersistentListener(panel, nameof(GameObject.SetActive), false);
        }
        return panel;
    }

    /// <summary>A button that is on only while a savegame is selected, with its label.</summary>
    static Button Selection_Button(Transform parent, string name, Vector2 center)
    {
        var button = UI_Builder.Element(parent, name, center, new Vector2(200f, 60f));
        button.AddComponent<Image>();
        var click = button.AddComponent<Button>();
        UI_Builder.Text(button.transform, "Label", center).text = name;
        button.AddComponent<SavegameSelectionDependentButton>();
        return click;
    }
}
