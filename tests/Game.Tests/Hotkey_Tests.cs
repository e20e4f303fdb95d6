/*
 * Tests drive the first level only through key presses and clicks, using the base class's fresh
 * host for each test, then check Time.timeScale, which UI objects are active, and the music, frame
 * rate, screen mode, screenshot and cheat results. The base constructor resets the static game
 * speed and pause flags, and this constructor loads the level and runs two frames, so the level's
 * start has run before the first press.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The keyboard in the first level: the in-game menu, the game speed and pause, and the hotkeys of
/// the whole game, pressed as the input file presses them.
/// </summary>
public class Hotkey_Tests : Game_Test
{
    public Hotkey_Tests()
    {
        Game_Host.Load(Assets.m_First_Level_Scene);
        Frames(2);
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so a hidden menu counts as inactive.
    /// </summary>
    static bool Is_Active(string name) { return GameObject.Find(name) != null; }

    [Fact]
    public void Escape_Opens_The_Pause_Menu_Where_The_Level_Stands_Still_Until_Resumed()
    {
        Press(KeyCode.F5);
        // One F5 from the level's starting speed gives a time scale of 2.
        Assert.Equal(2f, Time.timeScale);
        Press(KeyCode.Escape);
        Assert.True(Is_Active("Pause_Menu"));
        Assert.Equal(0f, Time.timeScale);

        // No hotkey of the level works while the menu is open.
        Press(KeyCode.F5);
        // Outside the menu, Plus hides the menu bar (as the display test shows), so its staying
        // active proves the key was ignored.
        Press(KeyCode.Plus);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Is_Active("Menu_Bar"));

        // Resume restores the speed chosen before the menu opened, 2, not 1.
        Click("Resume");
        Assert.False(Is_Active("Pause_Menu"));
        Assert.Equal(2f, Time.timeScale);
        // A second Escape closes the menu again, leaving the speed at 2.
        Press(KeyCode.Escape);
        Press(KeyCode.Escape);
        Assert.False(Is_Active("Pause_Menu"));
        Assert.Equal(2f, Time.timeScale);
    }

    [Fact]
    public void Restart_Reloads_The_Level_And_Main_Menu_Leaves_It()
    {
        // Kept so the restart can be shown to build a new tracker instead of keeping this one.
        var first = Object.FindObjectOfType<Statistics_Tracker>();
        Press(KeyCode.Escape);
        Click("Restart");
        Frames(2);
        Assert.Equal(Assets.m_First_Level_Scene, Scene_Name);
        Assert.NotSame(first, Object.FindObjectOfType<Statistics_Tracker>());
        Assert.Equal(1f, Time.timeScale);

        Press(KeyCode.Period);
        Frames(2);
        Assert.Equal(Assets.m_First_Level_Scene, Scene_Name);

        Press(KeyCode.Escape);
        Click("Main_Menu");
        Assert.Equal(Scenes.m_MainMenu, Scene_Name);
    }

    [Fact]
    public void A_Pause_Is_Not_Carried_Into_The_Restarted_Level()
    {
        // If the paused flag survived the restart, the Pause press at 205 would unpause, and the
        // time scale would not be 0.
        Press(KeyCode.Pause);
        Press(KeyCode.Escape);
        Click("Restart");
        Frames(2);
        Assert.Equal(1f, Time.timeScale);
        Press(KeyCode.Pause);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Game_Speed_Cycles_And_Pause_Stops_The_Game_Behind_Its_Sign()
    {
        // Each F5 moves one step along this cycle, wrapping from 6 to 0.25; after six presses it
        // is back at 1, which 226 expects after unpausing.
        float[] speeds = { 2f, 4f, 6f, 0.25f, 0.5f, 1f };
        foreach (float speed in speeds)
        {
            Press(KeyCode.F5);
            Assert.Equal(speed, Time.timeScale);
        }

        Press(KeyCode.Pause);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("PAUSE", GameObject.Find("Pause_Sign").GetComponent<Text>().text);
        // Unchanged game time over 30 frames shows the pause stops the statistics clock, not just
        // the time scale.
        float game_time = Statistics_Tracker.Get().Get_Data().m_GameTime;
        Frames(30);
        Assert.Equal(game_time, Statistics_Tracker.Get().Get_Data().m_GameTime);
        Press(KeyCode.Pause);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Is_Active("Game_Overlay"));
    }

    [Fact]
    public void Display_Keys_Mute_The_Music_And_Switch_The_Menu_Bar_The_Frame_Rate_And_Full_Screen()
    {
        var music = Object.FindObjectOfType<Music_Player>().GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Press(KeyCode.F2);
        Assert.True(music.mute);
        Assert.True(Audio_Preferences.Get_Audio_Preferences().Mute_Music());
        Press(KeyCode.F2);
        Assert.False(music.mute);

        Press(KeyCode.Plus);
        Assert.False(Is_Active("Menu_Bar"));
        Press(KeyCode.Plus);
        Assert.True(Is_Active("Menu_Bar"));

        var fps = GameObject.Find("FPS").GetComponent<Text>();
        Press(KeyCode.K);
        // Forty frames give the counter time to measure before its text is read.
        Frames(40);
        Assert.True(fps.enabled);
        Assert.Equal("FPS: 60", fps.text);
        Press(KeyCode.K);
        Assert.False(fps.enabled);

        Assert.True(Screen.fullScreen);
        Press(KeyCode.Return);
        Assert.False(Screen.fullScreen);
        Press(KeyCode.Return);
    }

    [Fact]
    public void Screenshot_Keys_Write_Pictures_Into_The_User_Data_Folder()
    {
        Press(KeyCode.F9);
        Press(KeyCode.F8);
        Frames(3);
        // One picture for each of F9 and F8.
        Assert.Equal(2, Directory.GetFiles(User_File("Screenshots"), "*.png").Length);
        Assert.True(Is_Active("Menu_Bar"));
    }

    [Fact]
    public void Cheat_Keys_Strengthen_The_Selection_And_Win_Or_Lose()
    {
        var selection = Object.FindObjectOfType<UnitSelection>();
        var humvee = Object.FindObjectsOfType<Identity>().First(identity => identity.Get_Unit_Type() == Identity.EntityType.Humvee);
        // F3 acts on the selection, so the humvee must be selected first.
        selection.Append_Or_Replace_Selection(new[] { humvee });
        Press(KeyCode.F3);
        Assert.Equal(300f, humvee.GetComponent<Health>().Get_Max_Health());

        // F12 decides the level as lost: it is decided but not won.
        Press(KeyCode.F12);
        Assert.False(Level_State.Get_Level_State().Has_Won());
        Assert.True(Object.FindObjectOfType<Victory_Manager>().Is_State_Decided());
    }
}
