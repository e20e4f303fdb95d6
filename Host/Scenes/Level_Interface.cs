using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The level's interface, under the managers' root where they look it up:
    /// - the menu bar on the right (MainUI_Controller, hidden with the menu-bar key): the minimap and
    ///   the Substance D bar;
    /// - the hints at the top, the frame-rate display at the top left (off until K);
    /// - the overlay with the pause sign, shown while the game is paused;
    /// - the in-game menu: the pause panel with its resume, restart, main-menu, save and load buttons,
    ///   and the save and load panels, all closed; the savegame screen, shown while a save is written;
    /// - the victory or defeat picture, hidden until the level ends.
    /// </summary>
    static void Build_Interface(GameObject game)
    {
        var user_interface = Prefab_Builder.Adopt(game, UI_Builder.Canvas("Interface"));

        var menu_bar = Prefab_Builder.Adopt(user_interface, UI_Builder.Element(user_interface.transform, "Menu_Bar", new Vector2(1800f, 540f), new Vector2(240f, 1080f)));
        menu_bar.AddComponent<MainUI_Controller>();
        // The game view ends at the menu bar's left edge.
        UI_Builder.Element(menu_bar.transform, "CameraLimit", new Vector2(1680f, 540f), new Vector2(0f, 1080f)).AddComponent<CameraLimit>();
        Add_Minimap_Display(menu_bar);
        // The bar is a child of its frame, whose height stands for a full bar.
        var frame = UI_Builder.Element(menu_bar.transform, "SubstanceD_Frame", new Vector2(1800f, 500f), new Vector2(30f, 240f));
        UI_Builder.Element(frame.transform, "SubstanceD_Bar", new Vector2(1800f, 500f), new Vector2(30f, 240f)).AddComponent<SubstanceD_Bar>();

        var hints = Prefab_Builder.Adopt(user_interface, UI_Builder.Text(user_interface.transform, "Hints", new Vector2(960f, 1000f)).gameObject);
        hints.AddComponent<Hint_Manager>();
        var fps = UI_Builder.Text(user_interface.transform, "FPS", new Vector2(100f, 1050f));
        fps.enabled = false;
        fps.gameObject.AddComponent<FPS_Counter>().enabled = false;

        var overlay = UI_Builder.Element(user_interface.transform, "Game_Overlay", new Vector2(840f, 540f), new Vector2(1680f, 1080f));
        overlay.AddComponent<GameOverlay_Controller>();
        var pause_sign = UI_Builder.Text(overlay.transform, "Pause_Sign", new Vector2(840f, 540f));
        pause_sign.text = "PAUSE";
        pause_sign.gameObject.AddComponent<PauseController>();
        pause_sign.gameObject.SetActive(false);
        overlay.SetActive(false);

        var menu = UI_Builder.Element(user_interface.transform, "Ingame_Menu", new Vector2(840f, 540f), new Vector2(600f, 600f));
        var menu_controller = menu.AddComponent<IngameMenuController>();
        var pause_menu = UI_Builder.Element(menu.transform, "Pause_Menu", new Vector2(840f, 540f), new Vector2(600f, 600f));
        pause_menu.AddComponent<PauseMenuController>();
        UI_Builder.Button<Resume_Button>(pause_menu.transform, "Resume", new Vector2(840f, 660f), nameof(Resume_Button.On_Click));
        UI_Builder.Button<Restart_Button>(pause_menu.transform, "Restart", new Vector2(840f, 540f), nameof(Restart_Button.On_Click));
        Inspector.Set(UI_Builder.Button<Return_To_MainMenu_Button>(pause_menu.transform, "Main_Menu", new Vector2(840f, 420f),
                      nameof(Return_To_MainMenu_Button.OnClick)), "m_SceneName", m_MainMenu);
        var save_menu = Build_Savegame_Panel(menu.transform, "Save_Menu", true, true);
        var load_menu = Build_Savegame_Panel(menu.transform, "Load_Menu", false, true);
        // The pause panel's save and load buttons show their panel in its place.
        foreach (var (button, panel, y) in new[] { ("Save_Game", save_menu, 300f), ("Load_Game", load_menu, 180f) })
        {
            var open = UI_Builder.Element(pause_menu.transform, button, new Vector2(840f, y), new Vector2(400f, 80f));
            open.AddComponent<Image>();
            var click = open.AddComponent<Button>();
            click.onClick.AddPersistentListener(panel, nameof(GameObject.SetActive), true);
            click.onClick.AddPersistentListener(pause_menu, nameof(GameObject.SetActive), false);
        }
        Inspector.Set(menu_controller, "m_Pause_Menu", pause_menu);
        Inspector.Set(menu_controller, "m_Save_Menu", save_menu);
        Inspector.Set(menu_controller, "m_Load_Menu", load_menu);
        pause_menu.SetActive(false);
        save_menu.SetActive(false);
        load_menu.SetActive(false);

        // Shown while a savegame is written or loaded.
        var savegame_screen = UI_Builder.Text(user_interface.transform, "SavegameScreen", new Vector2(840f, 540f));
        savegame_screen.text = "Saving...";
        savegame_screen.gameObject.AddComponent<SavegameScreen>().gameObject.SetActive(false);

        var state_image = UI_Builder.Element(user_interface.transform, "Victory_State_Image", new Vector2(960f, 540f), new Vector2(800f, 400f));
        var victory_state_image = state_image.AddComponent<Victory_State_Image>();
        Inspector.Set(victory_state_image, "m_Victory_Image", UI_Builder.Element(state_image.transform, "Victory_Image", new Vector2(960f, 540f), new Vector2(800f, 400f)).AddComponent<Image>().gameObject);
        Inspector.Set(victory_state_image, "m_Defeat_Image", UI_Builder.Element(state_image.transform, "Defeat_Image", new Vector2(960f, 540f), new Vector2(800f, 400f)).AddComponent<Image>().gameObject);
        state_image.SetActive(false);
    }

    /// <summary>The minimap in the corner of the screen, with its own camera.</summary>
    static void Add_Minimap_Display(GameObject parent)
    {
        var display = UI_Builder.Element(parent.transform, "Minimap_Display", new Vector2(1800f, 120f), new Vector2(240f, 240f));
        Prefab_Builder.Adopt(parent, display);
        display.AddComponent<RawImage>();
        display.AddComponent<Image>();
        display.AddComponent<Minimap_Display>();
        var camera = new GameObject("Minimap_Camera", typeof(Camera), typeof(CinemachineBrain), typeof(Camera_Blender));
        camera.transform.SetParent(display.transform, false);
        camera.GetComponent<Camera>().cullingMask = LayerMask.GetMask(Settings.m_Minimap_Layer);
    }
}
