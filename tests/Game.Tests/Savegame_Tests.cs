/*
 * Exercises the first level's savegames through the in-game menu and the F6 and F7 keys, checking
 * the files in the user's Savegames folder, the list rows, the description text and the restored
 * game. Save_From_Menu chains the steps: Escape, the save dialog, Type_Title to replace the
 * field's text, an optional hook, then Save. Click_List_Item selects a row of the Grid list with
 * the pointer. Saves made within one test are kept at least a wall-clock second apart.
 */
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Savegames of the first level through its in-game menu and the quick keys: save, list and
/// preview, load, delete.
/// </summary>
public class Savegame_Tests : Game_Test
{
    public Savegame_Tests()
    {
        Game_Host.Load(Assets.m_First_Level_Scene);
        // The trigger camera's glimpse of the enemy is over.
        Frames(40);
    }

    /// <summary>
    /// An absent folder counts as no saves, so a check made before the first save still works.
    /// </summary>
    string[] Saves(string suffix) { return Directory.Exists(User_File("Savegames")) ? Directory.GetFiles(User_File("Savegames"), "*" + suffix) : new string[0]; }
    static bool Is_Active(string name) { return GameObject.Find(name) != null; }
    /// <summary>
    /// Takes the texts of every Text under the Grid in hierarchy order, so index 0 is the list's
    /// first row.
    /// </summary>
    static string[] List_Entries() { return GameObject.Find("Grid").GetComponentsInChildren<Text>().Select(text => text.text).ToArray(); }

    /// <summary>Clicks the title field, clears it and types the title.</summary>
    static void Type_Title(string title)
    {
        Click("Title");
        while (GameObject.Find("Title").GetComponent<InputField>().text.Length > 0) Press(KeyCode.Backspace);
        // Only lowercase letters and spaces map to keys: a letter's offset from 'a' is added to
        // KeyCode.A, so 'c' gives KeyCode.A + 2, which is KeyCode.C.
        foreach (char letter in title) Press(letter == ' ' ? KeyCode.Space : KeyCode.A + (letter - 'a'));
    }

    /// <summary>Saves through the menu; before the click on Save (the game stands still) it runs before_save.</summary>
    void Save_From_Menu(string title, System.Action before_save = null)
    {
        Press(KeyCode.Escape);
        Click("Save_Game");
        Type_Title(title);
        before_save?.Invoke();
        Click("Save");
        // Five frames give the save time to finish, since callers read its files right after.
        Frames(5);
    }

    static void Click_List_Item(int index)
    {
        // The row's transform position is used directly as the pointer position. A press, one
        // frame, a release and two more frames let the list take the selection.
        var item = (RectTransform)GameObject.Find("Grid").transform.GetChild(index);
        Engine_Input.Mouse_Position(item.position.x, item.position.y);
        Engine_Input.Mouse_Button(0, true);
        Frames(1);
        Engine_Input.Mouse_Button(0, false);
        Frames(2);
    }

    [Fact]
    public void The_Menu_Saves_Under_The_Typed_Title_While_The_Game_Waits_And_Asks_Before_Replacing()
    {
        Press(KeyCode.Escape);
        Click("Save_Game");
        Assert.Equal("Untitled", GameObject.Find("Title").GetComponent<InputField>().text);
        Type_Title("base");
        // The click is made by hand so that the frame right after the release can be checked while
        // the save runs.
        Engine_Input.Mouse_Position(610f, 200f);
        Engine_Input.Mouse_Button(0, true);
        Frames(1);
        Engine_Input.Mouse_Button(0, false);
        Frames(1);
        Assert.True(SavegameController.Is_Saving());
        // Time stands still while saving and is back to normal speed four frames later.
        Assert.Equal(0f, Time.timeScale);
        Frames(4);
        Assert.Equal(1f, Time.timeScale);
        // One compressed save and one JPEG preview are written. The save's name ends with a space
        // and the level scene's name.
        var save = Assert.Single(Saves(".xml.gz"));
        Assert.EndsWith(" " + Assets.m_First_Level_Scene + ".xml.gz", save);
        Assert.Single(Saves(".jpg"));
        Assert.Equal("base", SavegameDescription.Get_Savegames().Single().Value.title);

        // With the save selected, saving asks first and then replaces it.
        Thread.Sleep(1100);
        Press(KeyCode.Escape);
        Click("Save_Game");
        Click_List_Item(0);
        Assert.Equal("base", GameObject.Find("Title").GetComponent<InputField>().text);
        Type_Title("base two");
        Click("Save");
        // With a row selected, Save opens the replace confirmation in place of the new-save panel.
        Assert.True(Is_Active("Confirmation_Replace_Panel"));
        Assert.False(Is_Active("NewSaveGame_Panel"));
        Click("Replace");
        Frames(5);
        Assert.Equal("base two", SavegameDescription.Get_Savegames().Single().Value.title);
        // The replacing save has a new file name and the old file is gone, since Single finds only
        // one.
        Assert.NotEqual(save, Saves(".xml.gz").Single());

        // An empty title is saved as it is.
        Thread.Sleep(1100);
        Save_From_Menu("");
        Assert.Contains(SavegameDescription.Get_Savegames().Values, info => info.title == "");
    }

    [Fact]
    public void The_List_Shows_The_Newest_First_With_A_Preview_And_Selection_Buttons_Wait_For_A_Choice()
    {
        Save_From_Menu("first");
        // Over a second of wall-clock time keeps the two saves' times apart for the newest-first
        // order checked below.
        Thread.Sleep(1100);
        Save_From_Menu("second");
        Press(KeyCode.Escape);
        Click("Save_Game");
        // Nothing is selected in the save dialog yet.
        Assert.False(GameObject.Find("Delete").GetComponent<Button>().enabled);
        var entries = List_Entries();
        Assert.Equal(2, entries.Length);
        // Rows end in the level name and the title, joined by " - ", and the later save, second,
        // comes first.
        Assert.EndsWith(" - " + Assets.m_First_Level_Scene + " - second", entries[0]);
        Assert.EndsWith(" - first", entries[1]);
        Click("Close");
        Assert.False(Is_Active("Save_Menu"));

        // The load dialog selects the newest at once and shows it.
        Press(KeyCode.Escape);
        Click("Load_Game");
        Frames(2);
        // Unlike the save dialog, the load dialog has its button enabled at once, with the newest
        // save preselected.
        Assert.True(GameObject.Find("Load").GetComponent<Button>().enabled);
        // The description is made of tab-separated label and value lines. It starts with the
        // mission and date and ends with the note, which here is the title.
        Assert.StartsWith("Mission:\t" + Assets.m_First_Level_Scene + "\nDate:\t", Text_Of("Description"));
        Assert.Contains("\nDifficulty:\t" + Game_Preferences.Get_Game_Preferences().m_Difficulty, Text_Of("Description"));
        Assert.EndsWith("\nNote: \tsecond", Text_Of("Description"));
        Assert.True(GameObject.Find("Picture").GetComponent<RawImage>().enabled);
    }

    [Fact]
    public void Loading_Brings_The_Level_Back_As_Saved_And_It_Plays_On_To_The_Same_Victory()
    {
        var humvee = Object.FindObjectsOfType<Identity>().First(identity => identity.Get_Unit_Type() == Identity.EntityType.Humvee);
        Frames(20);
        (Identity.EntityType, Ownership.Faction, Vector2, float)[] saved_units = null;
        float game_time = 0f;
        Vector3 camera = default;
        int fog = 0;
        // The snapshot is taken in the hook, right before Save is clicked, so it matches what the
        // save holds.
        Save_From_Menu("battle", () =>
        {
            // Each unit becomes a tuple of type, controller, position and health. The tuples are
            // sorted by their string form, so the order FindObjectsOfType returns does not matter.
            saved_units = Object.FindObjectsOfType<Identity>().Select(identity => (identity.Get_Unit_Type(), identity.GetComponent<Ownership>().Get_Controller(),
                                                                      (Vector2)identity.transform.position, identity.GetComponent<Health>().Get_Health())).OrderBy(u => u.ToString()).ToArray();
            game_time = Statistics_Tracker.Get().Get_Data().m_GameTime;
            camera = Camera.main.transform.position;
            fog = Object.FindObjectOfType<Fog_Of_War_Manager_Logic>().Get_Pixels_Inner().Count(p => p);
        });

        // Killing the humvee and running 60 frames changes the game, so equal values after loading
        // must come from the save.
        humvee.GetComponent<Health>().Set_Health(0f);
        Frames(60);
        Press(KeyCode.Escape);
        Click("Load_Game");
        Frames(2);
        Click("Load");
        Assert.True(Run_Until(() => !SavegameController.Is_Saving_Or_Loading(), 60));

        Assert.Equal(saved_units, Object.FindObjectsOfType<Identity>().Select(identity => (identity.Get_Unit_Type(), identity.GetComponent<Ownership>().Get_Controller(),
                                   (Vector2)identity.transform.position, identity.GetComponent<Health>().Get_Health())).OrderBy(u => u.ToString()).ToArray());
        Assert.Equal(game_time, Statistics_Tracker.Get().Get_Data().m_GameTime);
        Assert.Equal(1000, Player_Resources.Get_Player_Resources());
        Assert.Equal("Defeat the enemy patrol.", Text_Of("Hints"));
        Assert.Equal(fog, Object.FindObjectOfType<Fog_Of_War_Manager_Logic>().Get_Pixels_Inner().Count(p => p));
        // Only the camera's x and y are compared.
        Assert.Equal((Vector2)camera, (Vector2)Camera.main.transform.position);
        Assert.Equal(1f, Time.timeScale);

        // The fight goes on, and the victory's timer runs out at the same game time.
        Assert.True(Run_Until(() => Object.FindObjectOfType<Victory_Manager>().Is_State_Decided(), 600));
        // The precision of 1 compares the game time to one decimal place.
        Assert.Equal(Scenes.m_Victory_Time, Statistics_Tracker.Get().Get_Data().m_GameTime, 1);
        Assert.True(Run_Until(() => Scene_Name == Scenes.m_Victory, 300));
    }

    [Fact]
    public void Delete_Asks_And_Removes_The_Save_From_Folder_And_List()
    {
        Save_From_Menu("old");
        Press(KeyCode.Escape);
        Click("Load_Game");
        Frames(2);
        Click("Delete");
        Assert.True(Is_Active("Delete_Confirmation_Panel"));
        Click("Confirm_Delete");
        // Both files are gone at the click, before any further frame runs.
        Assert.Empty(Saves(".xml.gz"));
        Assert.Empty(Saves(".jpg"));
        Frames(2);
        Assert.True(Is_Active("Load_Menu"));
        Assert.Empty(List_Entries());
        Assert.True(Is_Active("Placeholder"));
    }

    [Fact]
    public void Quicksave_And_Quickload_Keys_Do_Nothing_While_A_Save_Runs()
    {
        var humvee = Object.FindObjectsOfType<Identity>().First(identity => identity.Get_Unit_Type() == Identity.EntityType.Humvee);
        var position = humvee.transform.position;
        // A key press and a single frame, so the save is caught while it runs. The F7 pressed
        // during it must leave the level as it is.
        Engine_Input.Press(KeyCode.F6);
        Frames(1);
        Assert.True(SavegameController.Is_Saving());
        Press(KeyCode.F7);
        Frames(5);
        Assert.True(File.Exists(Path.Combine(User_File("Savegames"), "quicksave.xml.gz")));
        Assert.Equal(Assets.m_First_Level_Scene, Scene_Name);

        // Moved away after the quicksave, the humvee must be back within 0.1 of its saved place
        // after F7.
        humvee.GetComponent<Pathfinding.AIPath>().Teleport(new Vector3(2f, 1f, 0f));
        Frames(2);
        Press(KeyCode.F7);
        Assert.True(Run_Until(() => !SavegameController.Is_Saving_Or_Loading(), 60));
        humvee = Object.FindObjectsOfType<Identity>().First(identity => identity.Get_Unit_Type() == Identity.EntityType.Humvee);
        Assert.True(Vector2.Distance(position, humvee.transform.position) < 0.1f);
    }

    [Fact]
    public void A_Failed_Save_Or_Load_Leaves_The_Game_Running_And_Saving_Works_Again()
    {
        // A folder in the quicksave's place makes writing it fail.
        var quicksave = Path.Combine(User_File("Savegames"), "quicksave.xml.gz");
        Directory.CreateDirectory(quicksave);
        float scale = Time.timeScale;
        Press(KeyCode.F6);
        Frames(5);
        // After the failed write, the saving flag is clear and the time scale is what it was
        // before F6.
        Assert.False(SavegameController.Is_Saving());
        Assert.Equal(scale, Time.timeScale);

        // A file that is no savegame fails to load, and the level plays on.
        Directory.Delete(quicksave);
        File.WriteAllText(quicksave, "no savegame");
        Press(KeyCode.F7);
        Frames(5);
        Assert.False(SavegameController.Is_Saving_Or_Loading());
        Assert.Equal(Assets.m_First_Level_Scene, Scene_Name);
        Press(KeyCode.F6);
        Assert.True(Run_Until(() => !SavegameController.Is_Saving(), 60));
        // More than 100 bytes shows that a real save has replaced the text file.
        Assert.True(new FileInfo(quicksave).Length > 100);
    }

    [Fact]
    public void After_A_Defeat_The_Result_Screen_Lists_The_Saves_And_Loads_The_Chosen_One()
    {
        var humvee = Object.FindObjectsOfType<Identity>().First(identity => identity.Get_Unit_Type() == Identity.EntityType.Humvee);
        var position = humvee.transform.position;
        Press(KeyCode.F6);
        Frames(5);
        Save_From_Menu("echo");
        // F12 ends the level in a defeat, and the result screen must come within 600 frames.
        Press(KeyCode.F12);
        Assert.True(Run_Until(() => Scene_Name == Scenes.m_Victory, 600));
        Frames(2);
        Assert.Equal("DEFEAT", Text_Of("Victory_State_Label"));

        Click("Load");
        // The last " - " part of each row is the title; the quicksave is listed as Quicksave,
        // after the newer echo save.
        Assert.Equal(new[] { "echo", "Quicksave" }, List_Entries().Select(entry => entry.Split(" - ").Last()));
        Click_List_Item(1);
        // The full path picks the load menu's button rather than the result screen's Load clicked
        // above.
        Click("Canvas/Load_Menu/Buttons/Load");
        Assert.True(Run_Until(() => Scene_Name == Assets.m_First_Level_Scene && !SavegameController.Is_Saving_Or_Loading(), 60));
        humvee = Object.FindObjectsOfType<Identity>().First(identity => identity.Get_Unit_Type() == Identity.EntityType.Humvee);
        // Index 1 was the quicksave, made before the humvee moved, so it stands where it stood
        // then.
        Assert.True(Vector2.Distance(position, humvee.transform.position) < 0.1f);
    }
}
