/*
 * Two test classes check the game's sound. Music_Tests loads scenes itself and follows the level's
 * music player: the playlist order, the stop of the menu music, the F2 mute stored in the audio
 * preferences, and the track that a loaded save plays. Sound_Tests starts each test with 40 frames
 * run and the camera over (3, 2). It then spawns units and checks the recorded clips, their frames
 * and their pitch through the inherited Heard, m_Sounds and falloff helpers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The level's music: its playlist, the menu music it stops, and F2's mute, kept in the audio preferences.</summary>
public class Music_Tests : Game_Test
{
    [Fact]
    public void The_Playlist_Plays_In_Turn_And_Wraps_The_Menu_Music_Stops_And_F2_Mutes_Into_The_Next_Level()
    {
        Game_Host.Load(Scenes.m_MainMenu);
        Frames(5);
        var menu_music = MenuMusicPlayer.Get().GetComponent<AudioSource>();
        Assert.True(menu_music.isPlaying);

        SceneManager.LoadScene(Assets.m_First_Level_Scene);
        Frames(2);
        // Scene switching is turned off so the level stays loaded through the whole playlist.
        Object.FindObjectOfType<Victory_Manager>().Disable_Scene_Switching();
        Assert.False(menu_music.isPlaying);
        // The first track's name ends in _1, and the wait allows 10 seconds' worth of frames.
        Assert.True(Run_Until(() => Heard("_1").Length > 0, 10 * 60));
        // Three track lengths at 60 frames a second, plus 10 frames, cover tracks 2 and 3 and the
        // wrap back to 1.
        Frames((int)(3 * Assets.m_Level_Music_Length * 60) + 10);
        Assert.Equal(new[] { "Level_Music_2", "Level_Music_3", "Level_Music_1" }, Heard("").Where(clip => clip.StartsWith("Level_Music")));

        var music = Object.FindObjectOfType<Music_Player>().GetComponent<AudioSource>();
        Press(KeyCode.F2);
        Assert.True(music.mute);
        Press(KeyCode.F2);
        Assert.False(music.mute);
        // A third press leaves the music muted, and the audio preferences hold that state.
        Press(KeyCode.F2);
        Assert.True(Audio_Preferences.Get_Audio_Preferences().Mute_Music());

        SceneManager.LoadScene(Scenes.m_Economy_Level);
        Frames(2);
        Assert.True(Object.FindObjectOfType<Music_Player>().GetComponent<AudioSource>().mute);
        // The next level starts muted, and its playlist begins again at track 1.
        Assert.Equal(new[] { "Level_Music_1" }, Heard("_1"));
    }

    [Fact]
    public void A_Loaded_Game_Plays_The_Saved_Track_From_Its_Start()
    {
        Game_Host.Load(Assets.m_First_Level_Scene);
        Assert.True(Run_Until(() => Heard("_2").Length > 0, 5 * 60));
        Press(KeyCode.F6);
        Frames(5);
        Press(KeyCode.F7);
        Assert.True(Run_Until(() => !SavegameController.Is_Saving_Or_Loading(), 60));
        Frames(2);
        // Only track 2, the one playing when the quicksave was made, is heard after the load.
        Assert.Equal(new[] { "Level_Music_2" }, Heard("").Where(clip => clip.StartsWith("Level_Music")));
    }
}

/// <summary>
/// The units' voices and effects in the first level, as the AudioSource stand-in prints them, and the
/// falloff that follows the zoom.
/// </summary>
public class Sound_Tests : Level_Test
{
    public Sound_Tests()
    {
        // The level's trigger camera shows the enemy's side first.
        Frames(40);
        Map_Controller.Get_Camera_Controller().Move_Camera_To(new Vector2(3f, 2f));
    }

    static Sound_Assignments Table(Identity unit)
    {
        // Reads the private table of the Sound_Logic beside the unit; the tests change it to steer
        // that unit's voices.
        return (Sound_Assignments)Inspector.Get(unit.transform.parent.GetComponentInChildren<Sound_Logic>(), "m_Assigned_Sounds");
    }

    [Fact]
    public void A_Group_Answers_With_One_Voice_Of_Its_Representative_Unit_And_An_Impossible_Order_Is_Refused_Aloud()
    {
        Spawn(Unit_Prefabs.m_Soldier, WWA, 2.5f, 2f);
        Spawn(Unit_Prefabs.m_Dog, WWA, 2.9f, 2f);
        var enemy = Spawn(Unit_Prefabs.m_Soldier, EAO, 3.8f, 2f);
        Frames(20);
        // Heard's result is dropped; the checks below expect only the sounds made from here on.
        Heard("");

        // The drag's box takes in both units, yet only one select voice is heard, the dog's.
        Cursor_Tests.Drag(new Vector3(2.3f, 1.8f, 0f), new Vector3(3.1f, 2.3f, 0f));
        Assert.Equal(new[] { "Dog_WWA_Select" }, Heard("_Select"));
        Click_World(new Vector3(2.6f, 1.2f, 0f));
        Assert.Equal(new[] { "Dog_WWA_Move" }, Heard("_Move"));
        Click_World(enemy.transform.position);
        Assert.Equal(new[] { "Dog_WWA_Attack" }, Heard("_Attack"));
        Click_World(new Vector3(1.5f, 3f, 0f));
        Assert.Equal(new[] { "Dog_WWA_Impossible" }, Heard("_Impossible"));
    }

    [Fact]
    public void Kill_And_Under_Attack_Voices_Speak_As_Their_Probabilities_Say()
    {
        var soldier = Spawn(Unit_Prefabs.m_Soldier, WWA, 2.5f, 2f);
        var enemy = Spawn(Unit_Prefabs.m_Soldier, EAO, 3.4f, 2f);
        Frames(1);
        // Probabilities of 0 and 1 make each voice certain: the soldier never speaks when attacked
        // and always does on a kill, and the enemy always speaks when attacked.
        Table(soldier).m_UnderAttack.Probability = 0f;
        Table(soldier).m_Kill.Probability = 1f;
        Table(enemy).m_UnderAttack.Probability = 1f;
        Health_Of(enemy).Set_Health(11f);

        Assert.True(Run_Until(() => enemy == null, 20 * 60));
        // The soldier lost over a fifth of its health, so it was under attack and still stayed
        // silent.
        Assert.True(Health_Of(soldier).Get_Health() / Health_Of(soldier).Get_Max_Health() < 0.8f);
        var heard = Heard("");
        Assert.Contains("Soldier_EAO_Under_Attack", heard);
        Assert.DoesNotContain("Soldier_WWA_Under_Attack", heard);
        Assert.Contains("Soldier_WWA_Kill", heard);
    }

    [Fact]
    public void An_Attack_Plays_Its_Shot_A_Death_Its_Voice_Which_Then_Goes_And_A_Blast_Once_Later_And_Lower()
    {
        var humvee = Spawn(Unit_Prefabs.m_Humvee, WWA, 2.5f, 2f);
        var enemy = Spawn(Unit_Prefabs.m_Soldier, EAO, 3.4f, 2f);
        Assert.True(Run_Until(() => m_Sounds.Any(sound => Clip(sound.line) == "Soldier_EAO_Shot"), 5 * 60));

        var voice = humvee.transform.parent.GetComponentInChildren<Sound_Logic>().gameObject;
        Heard("");
        int death = Time.frameCount;
        Health_Of(humvee).Set_Health(0f, enemy);
        Assert.Equal(new[] { "Humvee_WWA_Death" }, Heard("_Death"));
        // The voice's object lasts the sound's length less 5 frames, and it is gone within 10
        // frames after that.
        Frames((int)(Assets.m_Sound_Length * 60) - 5);
        Assert.True(voice != null);
        Assert.True(Run_Until(() => voice == null, 10));

        Frames(60);
        var blast = Assert.Single(m_Sounds, sound => Clip(sound.line) == "Explosion").line;
        // The explosion comes 5 to 8 frames after the death, at a pitch between 0.5 and 1.
        Assert.InRange(Value(blast, "Frame") - death, 5, 8);
        Assert.InRange(Value(blast, "pitch"), 0.5f, 1f);
    }

    [Fact]
    public void Units_Trigger_Sounds_Doors_And_The_Hacked_Computer_Fall_Off_With_The_Zoom()
    {
        Engine_Input.Wheel(1f);
        Frames(2);
        // The wheel sets the orthographic size to 1, which is checked to three decimals.
        Assert.Equal(1f, Camera.main.orthographicSize, 3);

        var soldier = Spawn(Unit_Prefabs.m_Soldier, WWA, 3f, 2f);
        Frames(20);
        Click_World(soldier.transform.position);
        GameObject.Find("Alarm").GetComponent<Trigger_Action_Sound>().Action(null);
        var spawn = Map_Controller.Get_EntitySpawn().transform;
        GUID_Manager.Instantiate_Serialized(Unit_Prefabs.m_Door, new Vector3(3.4f, 2.4f, 0f), Quaternion.identity, spawn).GetComponentInChildren<Door_Logic>().Open_Door();
        var computer = Spawn(Unit_Prefabs.m_Computer, Ownership.Faction.NONE, 2.6f, 2.4f);
        Frames(1);
        computer.transform.parent.GetComponentInChildren<Trigger_Event_Computer_Hacked>().Hack_Computer();

        // The alarm sounded at the level's start too, at the zoom then.
        Assert.Equal(2, m_Sounds.Count(sound => Clip(sound.line) == "Alarm"));
        foreach (var clip in new[] { "Soldier_WWA_Select", "Alarm", "Door", "Hack" }) Assert_Falloff_Follows_The_Zoom(clip);
    }
}
