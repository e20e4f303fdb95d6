/*
 * Tests open the first level either directly or through the splash screen with a chosen
 * difficulty, then call trigger actions or run frames and read the hints text, the victory timer,
 * the victory manager and its state images. Private fields are read and written through Inspector,
 * and the victory and defeat tests follow the level through the outro to the result scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The first level's scripting as its designer placed it: trigger events and actions, hints,
/// difficulty, and the end of the level.
/// </summary>
public class Level_Script_Tests : Game_Test
{
    /// <summary>
    /// The hints text the level shows once its game start has run.
    /// </summary>
    const string m_Objective = "Defeat the enemy patrol.";

    static string Hints { get { return GameObject.Find("Hints").GetComponent<Text>().text; } }
    static T Trigger<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    static Victory_Manager Victory_Manager { get { return Object.FindObjectOfType<Victory_Manager>(); } }
    static GameObject State_Image(string name) { return Object.FindObjectOfType<Victory_State_Image>().transform.Find(name).gameObject; }

    /// <summary>
    /// Read from the private m_Timer field of the trigger event named Victory_Timer.
    /// </summary>
    static SerializableTimerController.SerializableTimer Victory_Timer
    {
        get { return (SerializableTimerController.SerializableTimer)Inspector.Get(Trigger<Trigger_Event_Time>("Victory_Timer"), "m_Timer"); }
    }

    /// <summary>Opens the first level on the difficulty, as the difficulty screen does.</summary>
    static void Start_Level(Difficulty difficulty)
    {
        // One frame of the splash screen comes before the preferences are read; the difficulty is
        // set before the level loads, so the level's start sees it.
        Game_Host.Load(Scenes.m_SplashScreen);
        Frames(1);
        Game_Preferences.Get_Game_Preferences().m_Difficulty = difficulty;
        SceneManager.LoadScene(Assets.m_First_Level_Scene);
        Frames(1);
    }

    [Fact]
    public void Game_Start_Shows_The_Objective_And_Starts_The_Victory_Timer_On_The_First_Tick()
    {
        Game_Host.Load(Assets.m_First_Level_Scene);
        // Before any frame the game start has not run: no hint and a stopped timer.
        Assert.Equal("", Hints);
        Assert.False(Victory_Timer.Is_Active());
        Frames(2);
        Assert.Equal(m_Objective, Hints);
        Assert.True(Victory_Timer.Is_Active());
    }

    [Fact]
    public void The_Timed_Event_Wins_The_Level_Once_Its_Time_Is_Up()
    {
        Game_Host.Load(Assets.m_First_Level_Scene);
        // 0.05 s is three frames at 60 frames a second, so the level is stopped just before the
        // timer's end.
        Assert.True(Run_Until(() => Time.time >= Scenes.m_Victory_Time - 0.05f, 600));
        Assert.False(Victory_Manager.Is_State_Decided());
        Assert.Equal(m_Objective, Hints);

        // Six frames carry the time past the victory time.
        Frames(6);
        Assert.True(Victory_Manager.Is_State_Decided());
        Assert.True(Level_State.Get_Level_State().Has_Won());
        // The same time up ran the remote action, whose remote event took the objective away.
        Assert.Equal("", Hints);
        Assert.False(Victory_Timer.Is_Active());
    }

    [Fact]
    public void A_Remote_Action_Runs_The_Remote_Events_Of_Its_Id_And_An_Unknown_Id_Fails()
    {
        Game_Host.Load(Assets.m_First_Level_Scene);
        Frames(2);
        // Acting with a null argument runs the remote events of this action's id, which take away
        // the objective hint.
        Trigger<Trigger_Action_Remote>("Remote").Action(null);
        Frames(1);
        Assert.Null(GameObject.Find("Hint_Objective"));
        Assert.Equal("", Hints);

        var errors = new List<string>();
        Application.LogCallback log = (message, stack_trace, type) => { if (type == LogType.Exception) errors.Add(message); };
        Application.logMessageReceived += log;
        // Only exceptions logged while these two new actions get their first frame are counted: id
        // 7 gives exactly one, id -1 none.
        var none = Remote_Action(-1);
        Remote_Action(7);
        Frames(1);
        Application.logMessageReceived -= log;
        // Called after the listener is gone; it must only not throw.
        none.Action(null);
        Assert.Contains("Given Trigger_Action_Remote '7' doesn't match any Trigger_Event_Remote", Assert.Single(errors));
    }

    static Trigger_Action_Remote Remote_Action(int id)
    {
        var remote = new GameObject("Remote " + id).AddComponent<Trigger_Action_Remote>();
        // Set right after AddComponent, before the frame in which the id is checked.
        Inspector.Set(remote, "m_Remote_Action_Id", id);
        return remote;
    }

    [Fact]
    public void A_Hint_Shows_Until_Its_Trigger_Object_Is_Destroyed()
    {
        Start_Level(Difficulty.Hard);
        Frames(2);
        // On Hard both hints follow the objective, one per line.
        Assert.Equal(m_Objective + "\nTheir Noyi takes over minds: keep your soldiers apart.\nNo reinforcements will come.", Hints);

        // The hint's line goes away one frame after its trigger object is destroyed.
        GUID_Manager.Destroy_Serialized(Trigger<Trigger_Action_Hint>("medium_Hint"));
        Frames(1);
        Assert.Equal(m_Objective + "\nNo reinforcements will come.", Hints);
    }

    [Fact]
    public void Victory_Is_Recorded_Shown_And_Leads_Through_The_Outro_To_The_Result()
    {
        Game_Host.Load(Assets.m_First_Level_Scene);
        // Sixty frames at time scale 1 make one second of game time, the 1 recorded at 396 and the
        // "00:00:01" read at 415.
        Frames(60);
        Trigger<Trigger_Action_Victory>("Victory").Action(null);

        var level_state = Level_State.Get_Level_State();
        Assert.True(level_state.Has_Won());
        Assert.Equal(1f, level_state.Get_Statistics_Tracker_Data().m_GameTime, 2);
        Assert.Equal(Scenes.m_Level_Selection, Level_Selection_State.Get_Level_Selection_State().m_Level_Selection_Scene_Name);
        Assert.True(State_Image("Victory_Image").activeInHierarchy);
        Assert.False(State_Image("Defeat_Image").activeInHierarchy);
        var audio_source = Victory_Manager.GetComponent<AudioSource>();
        Assert.True(audio_source.isPlaying);
        Assert.Same(Assets.m_Victory_Clip, audio_source.clip);

        // The result is decided: a later defeat changes nothing.
        Trigger<Trigger_Action_Defeat>("Defeat").Action(null);
        Assert.True(level_state.Has_Won());
        Assert.False(State_Image("Defeat_Image").activeInHierarchy);

        // The switch to the outro comes between 175 and 185 frames after the victory.
        Frames(175);
        Assert.Equal(Assets.m_First_Level_Scene, Scene_Name);
        Frames(10);
        Assert.Equal(Scenes.m_Outro, Scene_Name);
        Assert.True(Run_Until(() => Scene_Name == Scenes.m_Victory, 60));
        Frames(1);
        Assert.Equal("00:00:01", GameObject.Find("Stat_GameTime").GetComponent<Text>().text);
    }

    [Fact]
    public void Defeat_Shows_The_Defeat_And_Scores_Nothing()
    {
        Game_Host.Load(Assets.m_First_Level_Scene);
        Frames(2);
        Trigger<Trigger_Action_Defeat>("Defeat").Action(null);
        Assert.False(Level_State.Get_Level_State().Has_Won());
        Assert.True(State_Image("Defeat_Image").activeInHierarchy);
        Assert.False(State_Image("Victory_Image").activeInHierarchy);
        Assert.Same(Assets.m_Defeat_Clip, Victory_Manager.GetComponent<AudioSource>().clip);

        // A defeat also ends in the result scene, within 300 frames.
        Assert.True(Run_Until(() => Scene_Name == Scenes.m_Victory, 300));
        Frames(1);
        Assert.Equal("0", GameObject.Find("Stat_Total_Score").GetComponent<Text>().text);
    }

    [Fact]
    public void Difficulty_Removes_The_Objects_Of_The_Harder_Difficulties()
    {
        // Easy removes all four, Medium keeps the medium ones, Hard keeps all.
        var named = new[] { "medium_Obstacles", "medium_Hint", "hard_Obstacles", "hard_Hint" };
        Start_Level(Difficulty.Easy);
        Assert.All(named, name => Assert.Null(GameObject.Find(name)));
        Start_Level(Difficulty.Medium);
        // Where keeps the order of named, so the sequences compare element by element.
        Assert.Equal(new[] { "medium_Obstacles", "medium_Hint" }, named.Where(name => GameObject.Find(name) != null));
        Start_Level(Difficulty.Hard);
        Assert.Equal(named, named.Where(name => GameObject.Find(name) != null));
    }
}
