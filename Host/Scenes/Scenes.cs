using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// The scenes of the build, each built with the objects its scripts look up. Every scene that can be
/// the first one starts with Create_Variables_Save, so the persistent state exists before the other
/// objects wake.
/// </summary>
public static partial class Scenes
{
    public const string m_SplashScreen = "SplashScreen";
    public const string m_Intro = "Intro";
    public const string m_MainMenu = "MainMenu";
    public const string m_Difficulty = "Difficulty";
    public const string m_LoadingScreen = "LoadingScreen";
    public const string m_Victory = "Victory";
    /// <summary>The briefing of the level the level-selection map offers next.</summary>
    public const string m_Second_Briefing = "Briefing_2";
    /// <summary>The briefing of the level the second level-selection map offers.</summary>
    public const string m_Third_Briefing = "Briefing_3";
    /// <summary>The first level's outro video, shown after a victory or a defeat.</summary>
    public const string m_Outro = "Outro_1";

    public static void Register_All()
    {
        Engine.Register_Scene(m_SplashScreen, Build_SplashScreen);
        Engine.Register_Scene(m_Intro, Build_Intro);
        Engine.Register_Scene(m_MainMenu, Build_MainMenu);
        Engine.Register_Scene(m_Difficulty, Build_Difficulty);
        Engine.Register_Scene(Assets.m_First_Briefing_Scene, Build_Briefing);
        Engine.Register_Scene(m_LoadingScreen, Build_LoadingScreen);
        Engine.Register_Scene(Assets.m_First_Level_Scene, Build_Level_1);
        Engine.Register_Scene(m_Economy_Level, Build_Level_2);
        Engine.Register_Scene(m_Living_Level, Build_Level_3);
        Engine.Register_Scene(m_Outro, Build_Outro);
        Engine.Register_Scene(m_Victory, Build_Victory);
        Engine.Register_Scene(m_Level_Selection, () => Build_Level_Selection(false));
        Engine.Register_Scene(m_Second_Briefing, Build_Briefing);
        Engine.Register_Scene(m_Second_Level_Selection, () => Build_Level_Selection(true));
        Engine.Register_Scene(m_Third_Briefing, Build_Briefing);
    }

    /// <summary>Puts Create_Variables_Save on creator, or on an object of its own.</summary>
    public static GameObject Add_Create_Variables_Save(GameObject creator = null)
    {
        creator ??= new GameObject("Create_Variables_Save");
        Inspector.Set(creator.AddComponent<Create_Variables_Save>(), "m_Prefab_Variables_Save", Assets.m_Variables_Save);
        return creator;
    }

    /// <summary>The menu track and the system cursor, as every menu scene has them.</summary>
    static void Add_Menu_Music_And_Cursor()
    {
        var menu = new GameObject("Menu");
        Inspector.Set(menu.AddComponent<MenuMusicTrack>(), "m_Track", Assets.m_Menu_Music);
        menu.AddComponent<MenuCursor>();
    }

    static void Build_SplashScreen()
    {
        Add_Create_Variables_Save();
        var splash = new GameObject("SplashScreen");
        Inspector.Set(splash.AddComponent<SplashScreen_Controller>(), "m_Next_Scene_Name", m_Intro);
    }

    static void Build_Intro() { Build_Video(Assets.m_Intro_Video, m_MainMenu); }

    static void Build_Outro() { Build_Video(Assets.m_Outro_Video, m_Victory); }

    /// <summary>A video scene: the clip plays, then the next scene loads.</summary>
    static void Build_Video(VideoClip clip, string next_scene)
    {
        Add_Create_Variables_Save();
        var video = new GameObject("Video");
        var player = video.AddComponent<VideoPlayer>();
        player.playOnAwake = false;
        player.clip = clip;
        Inspector.Set(video.AddComponent<VideoPlayer_SceneSwitcher>(), "m_NextScene", next_scene);
    }

    static void Build_MainMenu()
    {
        Add_Create_Variables_Save();
        Add_Menu_Music_And_Cursor();
        var canvas = UI_Builder.Canvas("Canvas").transform;
        var new_game = UI_Builder.Button<NewGameButton>(canvas, "NewGameButton", new Vector2(960f, 600f), nameof(NewGameButton.OnClick));
        Inspector.Set(new_game, "m_Next_Scene", m_Difficulty);
        UI_Builder.Button<Exit_Button>(canvas, "Exit_Button", new Vector2(960f, 400f), nameof(Exit_Button.On_Click));
    }

    static void Build_Difficulty()
    {
        Add_Create_Variables_Save();
        Add_Menu_Music_And_Cursor();
        var canvas = UI_Builder.Canvas("Canvas");
        var controller = canvas.AddComponent<Difficulty_Screen_Controller>();
        UI_Builder.Button(canvas.transform, "Easy", new Vector2(960f, 700f), controller, nameof(controller.Start_Level_Easy));
        UI_Builder.Button(canvas.transform, "Medium", new Vector2(960f, 540f), controller, nameof(controller.Start_Level_Medium));
        UI_Builder.Button(canvas.transform, "Hard", new Vector2(960f, 380f), controller, nameof(controller.Start_Level_Hard));
    }

    static void Build_Briefing()
    {
        Add_Create_Variables_Save();
        Add_Menu_Music_And_Cursor();
        var canvas = UI_Builder.Canvas("Canvas");
        var controller = canvas.AddComponent<Briefing_Controller>();
        UI_Builder.Button(canvas.transform, "Start_Level", new Vector2(1400f, 150f), controller, nameof(controller.Start_Level));
        UI_Builder.Button(canvas.transform, "Main_Menu", new Vector2(520f, 150f), controller, nameof(controller.Main_Menu));
    }

    static void Build_LoadingScreen()
    {
        Add_Create_Variables_Save();
        new GameObject("LoadingScreen").AddComponent<LoadingScreen_Controller>();
    }

    /// <summary>
    /// The result screen: the state and its description at the top, the statistics on the left, the
    /// score board on the right, the buttons along the bottom (after a victory main menu and next, after
    /// a defeat main menu, restart and load) and the load panel, closed.
    /// </summary>
    static void Build_Victory()
    {
        Add_Create_Variables_Save();
        // The load panel's list makes and removes its entries as saved objects.
        new GameObject("GUID_Manager").AddComponent<GUID_Manager>();
        Add_Menu_Music_And_Cursor();
        var canvas = UI_Builder.Canvas("Canvas").transform;
        var controller = canvas.gameObject.AddComponent<Victory_Screen_Controller>();
        Inspector.Set(controller, "m_Victory_State_Label", UI_Builder.Text(canvas, "Victory_State_Label", new Vector2(960f, 1010f)));
        Inspector.Set(controller, "m_Victory_State_Text", UI_Builder.Text(canvas, "Victory_State_Text", new Vector2(960f, 950f)));
        var victory_buttons = UI_Builder.Element(canvas, "Victory_Buttons", new Vector2(960f, 150f), new Vector2(1920f, 100f));
        UI_Builder.Button(victory_buttons.transform, "Main_Menu", new Vector2(400f, 150f), controller, nameof(controller.Menu));
        UI_Builder.Button(victory_buttons.transform, "Next", new Vector2(1520f, 150f), controller, nameof(controller.Next));
        var defeat_buttons = UI_Builder.Element(canvas, "Defeat_Buttons", new Vector2(960f, 150f), new Vector2(1920f, 100f));
        UI_Builder.Button(defeat_buttons.transform, "Main_Menu", new Vector2(400f, 150f), controller, nameof(controller.Menu));
        UI_Builder.Button(defeat_buttons.transform, "Restart", new Vector2(960f, 150f), controller, nameof(controller.Restart));
        UI_Builder.Button(defeat_buttons.transform, "Load", new Vector2(1520f, 150f), controller, nameof(controller.Load));
        Inspector.Set(controller, "m_Victory_Buttons", victory_buttons);
        Inspector.Set(controller, "m_Defeat_Buttons", defeat_buttons);
        Build_Savegame_Panel(canvas, "Load_Menu", false, false).SetActive(false);

        UI_Builder.Text(canvas, "Stat_GameTime", new Vector2(700f, 800f)).gameObject.AddComponent<Stat_GameTime>();
        UI_Builder.Text(canvas, "Stat_Units_Killed", new Vector2(700f, 740f)).gameObject.AddComponent<Stat_Units_Killed>();
        UI_Builder.Text(canvas, "Stat_Units_Lost", new Vector2(700f, 680f)).gameObject.AddComponent<Stat_Units_Lost>();
        Add_Percent_Bar<Stat_Military_Efficiency>(canvas, "Stat_Military_Efficiency", new Vector2(700f, 620f));
        Add_Percent_Bar<Stat_Economic_Efficiency>(canvas, "Stat_Economic_Efficiency", new Vector2(700f, 560f));

        var score = UI_Builder.Element(canvas, "Score_Manager", new Vector2(1300f, 540f), new Vector2(600f, 800f));
        score.AddComponent<Score_Manager>();
        Add_Percent_Bar<Stat_Total_Score>(score.transform, "Stat_Total_Score", new Vector2(1300f, 880f));
        var board = UI_Builder.Element(score.transform, "Score_Board", new Vector2(1300f, 500f), new Vector2(600f, 500f)).AddComponent<Score_Board>();
        Inspector.Set(board, "m_Color_Highlighted", Color.yellow);
        Inspector.Set(board, "m_Text_Dates", UI_Builder.Text(board.transform, "Dates", new Vector2(1150f, 500f)));
        Inspector.Set(board, "m_Text_Scores", UI_Builder.Text(board.transform, "Scores", new Vector2(1450f, 500f)));
    }

    /// <summary>
    /// The level-selection map: a neutral country, one of each side, the second level's and the
    /// third level's; the active one's button records its level and opens its briefing. The first map
    /// offers the second level (the third's country is the enemy's); on the second, after that level's
    /// victory, its country is the player's and the third level's is the active one. The controller
    /// puts the owned countries under the first foreground and the active one under the second.
    /// </summary>
    static void Build_Level_Selection(bool second)
    {
        Add_Create_Variables_Save();
        Add_Menu_Music_And_Cursor();
        var canvas = UI_Builder.Canvas("Canvas");
        var controller = canvas.AddComponent<Level_Selection_Controller>();
        Inspector.Set(controller, "m_Foreground1", UI_Builder.Element(canvas.transform, "Foreground_1", new Vector2(960f, 540f), new Vector2(1920f, 1080f)));
        Inspector.Set(controller, "m_Foreground2", UI_Builder.Element(canvas.transform, "Foreground_2", new Vector2(960f, 540f), new Vector2(1920f, 1080f)));
        Country(canvas.transform, "Neutral_Country", new Vector2(600f, 700f), Ownership.Faction.Neutral_Player, "", "");
        Country(canvas.transform, "WWA_Country", new Vector2(960f, 700f), Ownership.Faction.West_World_Alliance, "", "");
        Country(canvas.transform, "EAO_Country", new Vector2(1320f, 700f), Ownership.Faction.Empire_Ascending_Order, "", "");
        Country(canvas.transform, "Level_2_Country", new Vector2(960f, 400f), second ? Ownership.Faction.West_World_Alliance : Ownership.Faction.Neutral_Player,
                second ? "" : m_Economy_Level, m_Second_Briefing);
        Country(canvas.transform, "Level_3_Country", new Vector2(1320f, 400f), Ownership.Faction.Empire_Ascending_Order, second ? m_Living_Level : "", m_Third_Briefing);
    }

    static void Country(Transform parent, string name, Vector2 center, Ownership.Faction owner, string level, string briefing)
    {
        var block = UI_Builder.Button<Level_Block>(parent, name, center, nameof(Level_Block.PlayLevel));
        Inspector.Set(block, "m_Color_Neutral", new Color(0.5f, 0.5f, 0.5f, 1f));
        Inspector.Set(block, "m_Color_WWA", Color.blue);
        Inspector.Set(block, "m_Color_EAO", Color.red);
        Inspector.Set(block, "m_Color_Active", Color.yellow);
        Inspector.Set(block, "m_Owner", owner);
        Inspector.Set(block, "m_Level_Scene_Name", level);
        Inspector.Set(block, "m_Briefing_Scene_Name", briefing);
        // The country's shape: a click counts only on its visible pixels.
        block.GetComponent<UnityEngine.UI.Image>().sprite = Assets.Disc_Sprite(name);
        block.gameObject.AddComponent<RaycastMask>();
    }

    /// <summary>A percentage text with its bar to the right of it.</summary>
    static void Add_Percent_Bar<T>(Transform parent, string name, Vector2 position) where T : Stat_PercentBar
    {
        var text = UI_Builder.Text(parent, name, position);
        var bar = text.gameObject.AddComponent<T>();
        Inspector.Set(bar, "m_Text", text);
        Inspector.Set(bar, "m_Image", UI_Builder.Bar(text.transform, "Bar", position + new Vector2(300f, 0f)));
    }
}
