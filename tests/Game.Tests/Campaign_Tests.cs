/*
 * Drives the screens between levels through the game host. Show_Result starts from the splash
 * scene, writes the outcome and the next map into the shared Level_State and
 * Level_Selection_State, and then loads the result scene. The tests click named buttons and check
 * the scene that follows, the quit request, the map countries' colours and layering, and that
 * choosing a country stores the level scene that the briefing's Start_Level button loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Between the levels: the result screen's buttons and the level-selection map.
/// </summary>
public class Campaign_Tests : Game_Test
{
    /// <summary>Opens the result screen after a level ended so, with the level-selection map to go on to.</summary>
    static void Show_Result(bool won, string next_selection)
    {
        Game_Host.Load(Scenes.m_SplashScreen);
        Frames(1);
        // Both states are set before the result scene loads, so the screen opens on this outcome
        // and this next map; the statistics are left empty.
        Level_State.Get_Level_State().Set_Level_State(won, won ? "The enemy patrol is beaten." : "Your forces are beaten.", new Statistics_Tracker_Data());
        Level_Selection_State.Get_Level_Selection_State().m_Level_Selection_Scene_Name = next_selection;
        SceneManager.LoadScene(Scenes.m_Victory);
        Frames(2);
    }

    [Fact]
    public void The_Result_Screen_Names_The_Outcome_And_Its_Buttons_Lead_On()
    {
        Show_Result(true, Scenes.m_Level_Selection);
        Assert.Equal("VICTORY", Text_Of("Victory_State_Label"));
        Assert.Equal("The enemy patrol is beaten.", Text_Of("Victory_State_Text"));
        Assert.Null(GameObject.Find("Restart"));
        Click("Next");
        Assert.Equal(Scenes.m_Level_Selection, Scene_Name);

        Show_Result(false, Scenes.m_Level_Selection);
        Assert.Equal("DEFEAT", Text_Of("Victory_State_Label"));
        Assert.Null(GameObject.Find("Next"));
        Click("Load");
        Assert.NotNull(GameObject.Find("Load_Menu"));
        Click("Close");
        // Close shuts the load menu first, so the Restart click reaches the result screen's own
        // button.
        Click("Restart");
        Assert.Equal(Assets.m_First_Briefing_Scene, Scene_Name);

        // An empty next map does not stop Main_Menu from leading to the main menu after a defeat.
        Show_Result(false, "");
        Click("Main_Menu");
        Assert.Equal(Scenes.m_MainMenu, Scene_Name);

        // With no level-selection map to go on to, the program ends.
        Show_Result(true, "");
        Click("Next");
        Assert.True(Engine.Quit_Requested);
    }

    [Fact]
    public void The_Level_Map_Colours_Its_Countries_And_The_Active_One_Leads_To_Its_Briefing_And_Level()
    {
        Game_Host.Load(Scenes.m_SplashScreen);
        Frames(1);
        SceneManager.LoadScene(Scenes.m_Level_Selection);
        Frames(2);
        Assert.Equal(Color.blue, GameObject.Find("WWA_Country").GetComponent<Image>().color);
        Assert.Equal(Color.red, GameObject.Find("EAO_Country").GetComponent<Image>().color);
        Assert.Equal(Color.yellow, GameObject.Find("Level_2_Country").GetComponent<Image>().color);
        Assert.Equal("Foreground_2", GameObject.Find("Level_2_Country").transform.parent.name);
        Assert.Equal("Foreground_1", GameObject.Find("WWA_Country").transform.parent.name);

        Click("WWA_Country");
        Assert.Equal(Scenes.m_Level_Selection, Scene_Name);
        // A click counts only on the country's shape, not on its rectangle's transparent corner.
        Click("Level_2_Country", new Vector2(5f, 5f) - ((RectTransform)GameObject.Find("Level_2_Country").transform).sizeDelta / 2f);
        // Taken from the rectangle's centre, the offset is minus half its size plus 5 on each
        // axis, which lands 5 units inside the lower-left corner. For a 200 by 100 rectangle it is
        // (-95, -45). The scene staying the same shows that this point missed the shape.
        Assert.Equal(Scenes.m_Level_Selection, Scene_Name);
        Click("Level_2_Country");
        Assert.Equal(Scenes.m_Second_Briefing, Scene_Name);
        // Choosing the country opens only the briefing. The level it will start is already stored
        // in Level_State, and Start_Level loads it two frames later.
        Assert.Equal(Scenes.m_Economy_Level, Level_State.Get_Level_State().Get_Level_Scene_Name());
        Click("Start_Level");
        Frames(2);
        Assert.Equal(Scenes.m_Economy_Level, Scene_Name);
    }
}
