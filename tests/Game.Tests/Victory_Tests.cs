/*
 * Drives the Victory scene end to end. Each test records a match outcome, its statistics and a
 * difficulty through Show_Result, then reads the scene's labels, its bars and the scores file
 * under the user folder. Write_Scores seeds that file before a match, so a test can check how a
 * new score joins the older ones. The last test reaches the scene by pressing F11 or F12 inside
 * two levels instead.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Victory_Tests : Game_Test
{
    /// <summary>
    /// Shared statistics for most tests. The economic 50% matches 2250 spent out of 1000 started
    /// with plus 3500 harvested. The same values give a total of 465 at Medium and 697 at Hard, as
    /// asserted below.
    /// </summary>
    static readonly Statistics_Tracker_Data m_Statistics = new Statistics_Tracker_Data
    {
        m_GameTime = 600f,
        m_Units_Killed = 5,
        m_Units_Lost = 4,
        m_Resources_Started_With = 1000,
        m_Resources_Harvested = 3500,
        m_Resources_Spent = 2250,
    };

    /// <summary>Ends a match with the statistics and difficulty, then opens the Victory scene.</summary>
    static void Show_Result(bool won, Statistics_Tracker_Data statistics, Difficulty difficulty)
    {
        // The steps run in this order: load the splash screen and let one frame pass, set the
        // result and difficulty, then load the Victory scene. The two frames at the end let that
        // scene fill its labels before the asserts read them.
        Game_Host.Load(Scenes.m_SplashScreen);
        Frames(1);
        Level_State.Get_Level_State().Set_Level_State(won, "", statistics);
        Game_Preferences.Get_Game_Preferences().m_Difficulty = difficulty;
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.m_Victory);
        Frames(2);
    }

    /// <summary>
    /// Reads the fill amount of the first Image under the named object. GameObject.Find returns
    /// null for an unknown name, and the call then throws.
    /// </summary>
    static float Bar_Of(string name) { return GameObject.Find(name).GetComponentInChildren<Image>().fillAmount; }

    void Write_Scores(params (string level, int score)[] scores)
    {
        // Each entry is built by hand as compact JSON, with no space after the colons.
        var entries = scores.Select(s => "{\"m_Level\":\"" + s.level + "\",\"m_Date\":\"2026-01-01T00:00:00.0000000+00:00\",\"m_Score\":" + s.score + "}");
        // The folder is created first because File.WriteAllText throws when the directory does not
        // exist.
        Directory.CreateDirectory(Path.GetDirectoryName(User_File("scores.json")));
        File.WriteAllText(User_File("scores.json"), "{\"m_Scores\":[" + string.Join(",", entries) + "]}");
    }

    [Fact]
    public void Victory_Shows_The_Statistics_And_Keeps_The_Score()
    {
        Show_Result(true, m_Statistics, Difficulty.Medium);

        Assert.Equal("00:10:00", Text_Of("Stat_GameTime"));
        Assert.Equal("5", Text_Of("Stat_Units_Killed"));
        Assert.Equal("4", Text_Of("Stat_Units_Lost"));
        Assert.Equal("50%", Text_Of("Stat_Military_Efficiency"));
        Assert.Equal(0.5f, Bar_Of("Stat_Military_Efficiency"), 3);
        Assert.Equal("50%", Text_Of("Stat_Economic_Efficiency"));
        Assert.Equal(0.5f, Bar_Of("Stat_Economic_Efficiency"), 3);
        // (1200 - 600) / 2 + 15 * (5 - 4) + 3500 / 350 * 15, times 1 for Medium.
        Assert.Equal("465", Text_Of("Stat_Total_Score"));
        Assert.Equal(1f, Bar_Of("Stat_Total_Score"));

        // The space after the colon matches only a file rewritten by the game, never the compact
        // text from Write_Scores.
        Assert.Contains("\"m_Score\": 465", File.ReadAllText(User_File("scores.json")));
        string highlight = "<color=#" + ColorUtility.ToHtmlStringRGBA(Color.yellow) + ">";
        // The new score is drawn in yellow, and each score line ends with a newline.
        Assert.Equal(highlight + "465</color>\n", Text_Of("Scores"));
    }

    [Fact]
    public void Only_The_Eight_Best_Scores_Of_A_Level_Are_Kept()
    {
        // Seeds eight first-level scores from 100 to 800 plus one for another level. The 465 win
        // makes nine for the first level, so the lowest one should go. Other_Level's score should
        // stay, because the limit applies per level.
        Write_Scores(("Other_Level", 10), (Assets.m_First_Level_Scene, 100), (Assets.m_First_Level_Scene, 200), (Assets.m_First_Level_Scene, 300),
                     (Assets.m_First_Level_Scene, 400), (Assets.m_First_Level_Scene, 500), (Assets.m_First_Level_Scene, 600),
                     (Assets.m_First_Level_Scene, 700), (Assets.m_First_Level_Scene, 800));
        Show_Result(true, m_Statistics, Difficulty.Medium);

        string file = File.ReadAllText(User_File("scores.json"));
        Assert.DoesNotContain("\"m_Score\": 100", file);
        // This check proves the 10 was kept only because the assert above already rules out the
        // 100 it would also match.
        Assert.Contains("\"m_Score\": 10", file);
        Assert.Contains("\"m_Score\": 465", file);
        // The bar compares with the best score before this match.
        Assert.Equal(465f / 800f, Bar_Of("Stat_Total_Score"), 3);
        // Counts the non-empty lines of the list, so the trailing newline adds nothing.
        Assert.Equal(8, Text_Of("Scores").Split('\n').Count(l => l.Length > 0));
    }

    [Fact]
    public void A_Defeat_Scores_Nothing_And_Is_Not_Kept()
    {
        Show_Result(false, m_Statistics, Difficulty.Hard);
        Assert.Equal("0", Text_Of("Stat_Total_Score"));
        // No earlier file exists in this test, so a defeat must not create one.
        Assert.False(File.Exists(User_File("scores.json")));
    }

    [Fact]
    public void Difficulty_Scales_The_Score_And_A_Negative_Total_Is_Zero()
    {
        Show_Result(true, m_Statistics, Difficulty.Hard);
        Assert.Equal("697", Text_Of("Stat_Total_Score"));

        var losing = m_Statistics;
        losing.m_GameTime = 2000f;
        losing.m_Units_Killed = 0;
        losing.m_Units_Lost = 20;
        losing.m_Resources_Harvested = 0;
        // Traced through the formula above: (1200 - 2000) / 2 = -400, 15 * (0 - 20) = -300 and 0
        // harvested give -700, which shows as 0.
        Show_Result(true, losing, Difficulty.Easy);
        Assert.Equal("0", Text_Of("Stat_Total_Score"));
    }

    [Fact]
    public void Efficiencies_Count_As_Full_With_Nothing_Lost_Or_Nothing_To_Spend()
    {
        // With no losses and no resources started, harvested or spent, both efficiencies read
        // 100%.
        Show_Result(true, new Statistics_Tracker_Data { m_Units_Killed = 3 }, Difficulty.Medium);
        Assert.Equal("100%", Text_Of("Stat_Military_Efficiency"));
        Assert.Equal("100%", Text_Of("Stat_Economic_Efficiency"));
    }

    [Fact]
    public void F11_And_F12_Win_And_Lose_The_Economy_And_The_Living_Level()
    {
        // Each tuple holds the level to load, the key to press and the label the Victory scene
        // should then show.
        foreach (var (level, key, label) in new[] { (Scenes.m_Economy_Level, KeyCode.F11, "VICTORY"), (Scenes.m_Economy_Level, KeyCode.F12, "DEFEAT"),
                                                    (Scenes.m_Living_Level, KeyCode.F11, "VICTORY"), (Scenes.m_Living_Level, KeyCode.F12, "DEFEAT") })
        {
            Game_Host.Load(level);
            Frames(2);
            Press(key);
            // The scene change may take up to 300 frames.
            Assert.True(Run_Until(() => Scene_Name == Scenes.m_Victory, 300));
            Frames(2);
            Assert.Equal(label, Text_Of("Victory_State_Label"));
        }
    }
}
