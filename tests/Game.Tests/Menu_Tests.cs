/*
 * Drives the menu scenes end to end: each test loads a scene through Game_Host, advances the game
 * with Frames and acts through Press, Click or a frame-numbered input script. It then checks the
 * active scene name, the cursor, the menu music and the stored preferences.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class Menu_Tests : Game_Test
{
    [Fact]
    public void Start_Makes_One_Lasting_Variables_Save_And_Escape_Leaves_The_Splash()
    {
        Game_Host.Load(Scenes.m_SplashScreen);
        Frames(2);
        var variables_save = Variables_Save.Get_Variables_Save();
        Assert.NotNull(variables_save);
        Assert.False(Cursor.visible);

        Press(KeyCode.Escape);
        Assert.Equal(Scenes.m_Intro, Scene_Name);
        Frames(200);
        Assert.Equal(Scenes.m_MainMenu, Scene_Name);

        // Every scene has its own Create_Variables_Save; only the first one makes an instance.
        Assert.Same(variables_save, Object.FindObjectsOfType<Variables_Save>().Single());
        // Unity keeps objects marked DontDestroyOnLoad in a scene of that name, so the instance
        // has outlived both scene loads.
        Assert.Equal("DontDestroyOnLoad", variables_save.gameObject.scene.name);
    }

    [Fact]
    public void Intro_Plays_To_The_End_And_Escape_Skips_It_Only_Once_Seen()
    {
        Game_Host.Load(Scenes.m_Intro);
        // The intro has not been seen yet, so this Escape leaves it playing.
        Press(KeyCode.Escape);
        Assert.Equal(Scenes.m_Intro, Scene_Name);
        // Frames are counted at 60 per second: the video's length in seconds times 60, plus 5
        // frames of slack. A 10 second video would give 605 frames.
        Frames((int)(Assets.m_Intro_Video_Length * 60) + 5);
        Assert.Equal(Scenes.m_MainMenu, Scene_Name);
        Assert.Contains(Assets.m_Intro_Video.originalPath, File.ReadAllText(User_File("seen-videos.json")));

        // Loaded a second time, the intro is now in the seen list, so a single Escape leaves it.
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.m_Intro);
        Frames(2);
        Press(KeyCode.Escape);
        Assert.Equal(Scenes.m_MainMenu, Scene_Name);
    }

    [Fact]
    public void Menu_Music_Plays_On_Through_The_Menus_And_The_Cursor_Is_Shown()
    {
        Game_Host.Load(Scenes.m_MainMenu);
        Frames(30);
        var music = MenuMusicPlayer.Get().GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Same(Assets.m_Menu_Music, music.clip);
        Assert.False(music.mute);
        Assert.True(Cursor.visible);
        Assert.Null(Engine.Cursor_Texture);
        // The playback time now, to check below that the same source has moved on after the switch
        // to the difficulty scene.
        float time = music.time;

        Click("NewGameButton");
        Assert.Equal(Scenes.m_Difficulty, Scene_Name);
        Frames(30);
        Assert.True(music.isPlaying);
        Assert.True(music.time > time);
    }

    [Fact]
    public void Muted_Music_Starts_Muted()
    {
        Game_Host.Load(Scenes.m_SplashScreen);
        Frames(1);
        // The preference is set before the main menu loads, so its music player has to read it
        // when it starts.
        Audio_Preferences.Get_Audio_Preferences().Set_Mute_Music(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.m_MainMenu);
        Frames(3);
        Assert.True(MenuMusicPlayer.Get().GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void New_Game_Goes_Through_Difficulty_Briefing_And_Loading_To_The_Level()
    {
        Game_Host.Load(Scenes.m_MainMenu);
        Frames(2);
        Click("NewGameButton");
        Assert.Equal(Scenes.m_Difficulty, Scene_Name);
        Click("Hard");
        Assert.Equal(Difficulty.Hard, Game_Preferences.Get_Game_Preferences().m_Difficulty);
        Assert.Equal(Assets.m_First_Briefing_Scene, Scene_Name);

        Click("Start_Level");
        Frames(2);
        Assert.Equal(Assets.m_First_Level_Scene, Scene_Name);
    }

    [Fact]
    public void Briefing_Main_Menu_Button_Returns_To_The_Main_Menu()
    {
        Game_Host.Load(Assets.m_First_Briefing_Scene);
        Frames(2);
        Click("Main_Menu");
        Assert.Equal(Scenes.m_MainMenu, Scene_Name);
    }

    [Fact]
    public void Exit_Button_Ends_The_Host_Loop()
    {
        Game_Host.Load(Scenes.m_MainMenu);
        // The pointer moves to (960, 400) on frame 5, and the left button goes down on 6 and up on
        // 7. Run returns the number of frames it ran, so 7 means the loop stopped on the release
        // frame.
        var script = new Input_Script().Add(5, "mouse", "960", "400").Add(6, "button", "0", "down").Add(7, "button", "0", "up");
        int frames = Game_Host.Run(script);
        Assert.True(Engine.Quit_Requested);
        Assert.Equal(7, frames);
    }
}
