/*
 * Loads the economy level afresh for each test and drives it through UnitCommands, through the
 * clicks the cursors use (Order_By_Cursor), or through direct calls on the resource components.
 * Resources pass from fields through harvesters to refineries and storages, whose totals feed
 * Player_Resources, the Substance D bar and Statistics_Tracker. Capacity rebuilds a faction's
 * whole storage size from those figures. Private fields are read and set through Inspector to
 * check internal state or to force a case, such as an uncontrolled engineer or an oversized silo.
 * Most waits use Run_Until with a frame limit.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The economy level: harvesting and the resource bookkeeping, Substance D's harm, and the engineer's
/// and the spy's tasks, ordered through UnitCommands as the cursors give them.
/// </summary>
public class Economy_Tests : Game_Test
{
    const Ownership.Faction WWA = Ownership.Faction.West_World_Alliance;

    public Economy_Tests()
    {
        Game_Host.Load(Scenes.m_Economy_Level);
        // Two frames let the loaded level start before any test looks up its objects.
        Frames(2);
    }

    /// <summary>
    /// GetComponentInChildren also searches the named object itself, so the Identity may sit on it
    /// or below it.
    /// </summary>
    static Identity Unit(string name) { return GameObject.Find(name).GetComponentInChildren<Identity>(); }
    /// <summary>
    /// First throws if the level has no unit of that type, so such a test fails at the lookup.
    /// </summary>
    static Identity Unit(Identity.EntityType type) { return Object.FindObjectsOfType<Identity>().First(identity => identity.Get_Unit_Type() == type); }
    static UnitCommands Commands { get { return Object.FindObjectOfType<UnitCommands>(); } }
    /// <summary>
    /// Other factions get their free capacity alone. For the player the stored resources are added
    /// back to give the total size: at the start, 7000 free plus 1000 stored makes 8000.
    /// </summary>
    static int Capacity(Ownership.Faction owner) { return Player_Resources.Get_Free_Capacity(owner) + (owner == WWA ? Player_Resources.Get_Player_Resources() : 0); }
    /// <summary>
    /// The statistics are fetched afresh on each read.
    /// </summary>
    static Statistics_Tracker_Data Statistics { get { return Statistics_Tracker.Get().Get_Data(); } }

    static Resource_Logic[] Fields(string group)
    {
        // The fields come back in hierarchy order, which the tests index into; a field that is
        // used up drops out of the count.
        return GameObject.Find(group).GetComponentsInChildren<Resource_Logic>();
    }

    [Fact]
    public void A_Harvester_Fills_Up_Delivers_To_Its_Refinery_And_Goes_Back()
    {
        var harvester = Unit("Harvester_WWA").GetComponent<Harvester_Logic>();
        var field = Fields("Fields_West")[0];
        int before = Player_Resources.Get_Player_Resources();

        Commands.Harvest_Resource(new[] { harvester.GetComponent<Identity>() }, field);
        Assert.Equal(Harvester_Logic.HarvesterState.Moving_To_Resource, harvester.Get_State());
        // The command claims the field for this harvester at once, and the enemy's harvester is
        // refused it.
        Assert.Same(harvester, field.m_Harvester.Get());
        Assert.False(Unit("Harvester_EAO").GetComponent<Harvester_Logic>().Can_Harvest(field));

        Assert.True(Run_Until(() => harvester.Get_State() == Harvester_Logic.HarvesterState.Harvesting, 600));
        // The field stays its own while it harvests.
        Assert.False(Unit("Harvester_EAO").GetComponent<Harvester_Logic>().Can_Harvest(field));
        // 62 frames of harvesting collect 10 and take the same 10 from the field.
        Frames(62);
        Assert.Equal(10, Inspector.Get(harvester, "m_Resource_Collected"));
        Assert.Equal(Scenes.m_Field_Amount - 10, field.m_Amount_Resource);

        Assert.True(Run_Until(() => harvester.Get_State() == Harvester_Logic.HarvesterState.Moving_To_Refinery, 600));
        Assert.Equal(30, Inspector.Get(harvester, "m_Resource_Collected"));
        // A destroyed object compares equal to null, so the used-up field is gone and its group
        // holds one field fewer.
        Assert.True(field == null);
        Assert.Equal(2, Fields("Fields_West").Length);

        Assert.True(Run_Until(() => harvester.Get_State() == Harvester_Logic.HarvesterState.Delivering, 900));
        // Nothing is credited when delivery starts. The 30 arrive by the time the harvester heads
        // back, within 120 frames, and show in the player's total, the statistics and the
        // refinery's storage alike.
        Assert.Equal(before, Player_Resources.Get_Player_Resources());
        Assert.True(Run_Until(() => harvester.Get_State() == Harvester_Logic.HarvesterState.Moving_To_Resource, 120));
        Assert.Equal(before + 30, Player_Resources.Get_Player_Resources());
        Assert.Equal(30, Statistics.m_Resources_Harvested);
        Assert.Equal(30, Unit("Refinery_WWA").GetComponent<Resource_Storage_Logic>().Get_Resources());
    }

    [Fact]
    public void The_Computers_Harvester_Starts_By_Itself()
    {
        var computers = Unit("Harvester_EAO").GetComponent<Harvester_Logic>();
        // The computer's harvester is given 16 * 60 frames to leave IDLE. The player's harvester,
        // never ordered, must still be idle.
        Assert.True(Run_Until(() => computers.Get_State() != Harvester_Logic.HarvesterState.IDLE, 16 * 60));
        Assert.Equal(Harvester_Logic.HarvesterState.Moving_To_Resource, computers.Get_State());
        Assert.Equal(Harvester_Logic.HarvesterState.IDLE, Unit("Harvester_WWA").GetComponent<Harvester_Logic>().Get_State());
    }

    [Fact]
    public void Capacity_Storages_Captures_And_Losses_Are_Counted_And_Shown()
    {
        var bar = Object.FindObjectOfType<SubstanceD_Bar>();
        var silo = Unit("Silo_WWA");
        Assert.Equal(1000, Player_Resources.Get_Player_Resources());
        Assert.Equal(5000 + 1000 + 2000, Capacity(WWA));
        // The bar's value is compared to one decimal place.
        Assert.Equal(1000f, Game_Host.Bar_Value(bar), 1);

        // The refinery fills its own storage, then the silo, then the pool; the rest is refused.
        Assert.Equal(500, Unit("Refinery_WWA").GetComponent<Refinery_Logic>().Add_Resources(7500));
        Frames(1);
        // Of the 7500 offered, 7000 fit into the 8000 total over the 1000 already held, so 500
        // come back. The refinery ends at 1000 and the silo at 2000, and the statistics count only
        // the 7000 taken.
        Assert.Equal(8000, Player_Resources.Get_Player_Resources());
        Assert.Equal(1000, Unit("Refinery_WWA").GetComponent<Resource_Storage_Logic>().Get_Resources());
        Assert.Equal(2000, silo.GetComponent<Resource_Storage_Logic>().Get_Resources());
        Assert.Equal(7000, Statistics.m_Resources_Harvested);
        Assert.Equal(8000f, Game_Host.Bar_Value(bar), 1);
        // The silo's animator value reads 1 for the full silo.
        Assert.Equal(1f, silo.transform.parent.GetComponentInChildren<Animator>().GetFloat("Resources_Amount"));

        // The outpost's Substance D comes with it; the silo's contents are dropped by its captor.
        Unit("Silo_Outpost").GetComponent<Ownership>().Change_Owner(WWA);
        // Taking the outpost adds the 500 it holds and raises the capacity from 8000 to 10000.
        Assert.Equal(8500, Player_Resources.Get_Player_Resources());
        Assert.Equal(10000, Capacity(WWA));
        silo.GetComponent<Ownership>().Change_Owner(Ownership.Faction.Empire_Ascending_Order);
        // Losing the silo takes away its 2000: 8500 less 2000 is 6500, and the silo is left empty.
        Assert.Equal(6500, Player_Resources.Get_Player_Resources());
        Assert.Equal(0, silo.GetComponent<Resource_Storage_Logic>().Get_Resources());

        // A destroyed storage leaves the count.
        Unit("Silo_Outpost").GetComponent<Health>().Set_Health(0f);
        // The outpost's 500 and its 2000 of capacity leave with it, leaving 6000 held out of a
        // 6000 total.
        Assert.Equal(6000, Player_Resources.Get_Player_Resources());
        Assert.Equal(5000 + 1000, Capacity(WWA));

        // The capacity never goes over 99999.
        var huge = GUID_Manager.Instantiate_Serialized(Unit_Prefabs.m_Silo, new Vector3(4f, 2f, 0f), Quaternion.identity,
                                                       Object.FindObjectOfType<EntitySpawn>().transform);
        // The new silo gets a maximum of 200000 and the player as owner. Two frames later the
        // capacity reads 99999, not 206000.
        Inspector.Set(huge.GetComponentInChildren<Resource_Storage_Logic>(), "m_Amount_Max", 200000);
        Inspector.Set(huge.GetComponentInChildren<Ownership>(), "m_Owner", WWA);
        Frames(2);
        Assert.Equal(99999, Capacity(WWA));
    }

    [Fact]
    public void Substance_D_Harms_Units_Standing_In_It()
    {
        var soldier = GUID_Manager.Instantiate_Serialized(Unit_Prefabs.m_Soldier, Fields("Fields_West")[2].transform.position, Quaternion.identity,
                                                          Object.FindObjectOfType<EntitySpawn>().transform).GetComponentInChildren<Health>();
        Inspector.Set(soldier.GetComponent<Ownership>(), "m_Owner", WWA);
        var spy = Unit(Identity.EntityType.Spy).GetComponent<Health>();
        Frames(125);
        // Over 125 frames the soldier in the field loses 0.75 of its 15 health three to five
        // times, so its health must lie between 11.25 and 12.75. The spy keeps its full health.
        Assert.InRange(soldier.Get_Health(), 15f - 0.75f * 5, 15f - 0.75f * 3);
        Assert.Equal(spy.Get_Max_Health(), spy.Get_Health());
    }

    [Fact]
    public void The_Computers_Harvest_Is_Not_Counted_In_The_Players_Statistics()
    {
        var refinery = Unit("Refinery_EAO").GetComponent<Resource_Storage_Logic>();
        // The computer's refinery receives resources within 3600 frames, while the player's
        // harvested count stays 0.
        Assert.True(Run_Until(() => refinery.Get_Resources() > 0, 3600));
        Assert.Equal(0, Statistics.m_Resources_Harvested);
    }

    [Fact]
    public void The_Engineer_Captures_A_Building_And_Is_Gone_But_Is_Refused_What_It_Cannot_Convert()
    {
        var engineer = Unit(Identity.EntityType.Engineer);
        var house = Unit(Identity.EntityType.House);
        Assert.False(engineer.GetComponent<Conversion>().Can_Convert(Unit(Identity.EntityType.Computer22)));
        // An engineer that the user does not control is not sent to convert.
        Inspector.Set(engineer.GetComponent<Movement>(), "m_User_Controlled_Movement", false);
        // With user control off, the order is ignored and the engineer stays at its start, (2.6,
        // 3.4), for 30 frames. The same holds for the player's own silo once control is back.
        Commands.ConvertTarget(new[] { engineer }, house);
        Frames(30);
        Assert.Equal(new Vector3(2.6f, 3.4f, 0f), engineer.transform.position);
        Inspector.Set(engineer.GetComponent<Movement>(), "m_User_Controlled_Movement", true);
        Commands.ConvertTarget(new[] { engineer }, Unit("Silo_WWA"));
        Frames(30);
        Assert.Equal(new Vector3(2.6f, 3.4f, 0f), engineer.transform.position);

        Assert.Equal("Convert", Order_By_Cursor(engineer, house));
        Assert.True(Run_Until(() => house.GetComponent<Ownership>().Get_Owner() == WWA, 900));
        // The capture uses up the engineer: it is either destroyed already or at zero health, and
        // it is gone within 60 frames.
        Assert.True(engineer == null || engineer.GetComponent<Health>().Get_Health() == 0f);
        Assert.True(Run_Until(() => engineer == null, 60));
    }

    [Fact]
    public void The_Engineer_Hacks_The_Computer_Once_And_Its_Action_Runs()
    {
        var engineer = Unit(Identity.EntityType.Engineer);
        var computer = Unit(Identity.EntityType.Computer22);
        var hints = GameObject.Find("Hints").GetComponent<Text>();
        var house = Unit(Identity.EntityType.House).GetComponent<Ownership>();
        // The hack order replaces the engineer's earlier task.
        Commands.ConvertTarget(new[] { engineer }, house.GetComponent<Identity>());
        Frames(10);
        Commands.Hack_Computer(new[] { engineer }, computer);
        // The hack shows its hint, switches the computer's animator to Hacked and starts its
        // sound.
        Assert.True(Run_Until(() => hints.text != "", 900));
        Assert.Equal("The enemy's plans are ours.", hints.text);
        Assert.True(computer.transform.parent.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Hacked"));
        Assert.True(computer.transform.parent.GetComponentInChildren<AudioSource>().isPlaying);
        Frames(60);
        // The house is still the enemy's 60 frames later, so the earlier convert order did not
        // carry on.
        Assert.Equal(Ownership.Faction.Empire_Ascending_Order, house.Get_Owner());

        // A computer is hacked only once. Can_Hack is false afterwards, and a second order leaves
        // the engineer in place for 30 frames.
        Assert.False(engineer.GetComponent<Hacker>().Can_Hack(computer));
        var position = engineer.transform.position;
        Commands.Hack_Computer(new[] { engineer }, computer);
        Frames(30);
        Assert.Equal(position, engineer.transform.position);
    }

    [Fact]
    public void The_Engineer_Repairs_The_Damaged_Humvee_And_Is_Gone()
    {
        var humvee = Unit(Identity.EntityType.Humvee).GetComponent<Health>();
        var raider = Unit("Raider");
        // Waiting until the raider is gone leaves the humvee damaged, ready for the repair to
        // restore it.
        Assert.True(Run_Until(() => raider == null, 600));
        Assert.True(humvee.Get_Health() < humvee.Get_Max_Health());

        var engineer = Unit(Identity.EntityType.Engineer);
        Commands.RepairTarget(new[] { engineer }, humvee.GetComponent<Identity>());
        Assert.True(Run_Until(() => humvee.Get_Health() == humvee.Get_Max_Health(), 1800));
        // Like a capture, the repair uses up the engineer.
        Assert.True(Run_Until(() => engineer == null, 60));
    }

    [Fact]
    public void The_Hacked_Computer_Wins_The_Level_And_The_Second_Level_Map_Leads_To_The_Third_Level()
    {
        Frames(20);
        Assert.Equal("Hack_Computer", Order_By_Cursor(Unit(Identity.EntityType.Engineer), Unit(Identity.EntityType.Computer22)));
        Assert.True(Run_Until(() => Text_Of("Hints") != "", 900));
        Assert.Equal("The enemy's plans are ours.", Text_Of("Hints"));
        // The hack wins the level: Has_Won is set, the outro plays, and the result screen follows.
        Assert.True(Level_State.Get_Level_State().Has_Won());
        Assert.True(Run_Until(() => Scene_Name == Scenes.m_Outro, 200));
        Assert.True(Run_Until(() => Scene_Name == Scenes.m_Victory, 60));
        Frames(1);
        Assert.Equal("VICTORY", Text_Of("Victory_State_Label"));
        Assert.Equal("The enemy's plans are stolen.", Text_Of("Victory_State_Text"));
        // The screen shows a game time of 00:00:07 and one unit killed.
        Assert.Equal("00:00:07", Text_Of("Stat_GameTime"));
        Assert.Equal("1", Text_Of("Stat_Units_Killed"));

        Click("Next");
        Assert.Equal(Scenes.m_Second_Level_Selection, Scene_Name);
        // On the second map the second level's country is blue and a click on it leads nowhere,
        // while the third level's country opens its briefing.
        Assert.Equal(Color.blue, GameObject.Find("Level_2_Country").GetComponent<Image>().color);
        Click("Level_2_Country");
        Assert.Equal(Scenes.m_Second_Level_Selection, Scene_Name);
        Click("Level_3_Country");
        Assert.Equal(Scenes.m_Third_Briefing, Scene_Name);
        Click("Start_Level");
        Frames(2);
        Assert.Equal(Scenes.m_Living_Level, Scene_Name);
    }

    /// <summary>Selects the unit by a click on it, then clicks the target; returns the cursor shown over it.</summary>
    static string Order_By_Cursor(Identity unit, Component target)
    {
        // Centring the camera on the midpoint of the unit and the target keeps both in view for
        // the clicks.
        Map_Camera.Move_Camera_To((unit.transform.position + target.transform.position) / 2f);
        Frames(1);
        // The right click empties any earlier selection, so the left click selects only this unit.
        Engine_Input.Mouse_Button(1, true);
        Frames(1);
        Engine_Input.Mouse_Button(1, false);
        Click_World(unit.transform.position);
        Assert.True(Object.FindObjectOfType<UnitSelection>().Is_Selected(unit));
        Click_World(target.transform.position);
        // The cursor texture is read after the target click, so it is the order cursor shown over
        // the target.
        return Engine.Cursor_Texture.name;
    }

    static Camera_Controller Map_Camera { get { return Object.FindObjectOfType<Camera_Controller>(); } }

    [Fact]
    public void Each_Special_Units_Cursor_Gives_Its_Order_With_Its_Own_Voice()
    {
        // Time for the fog to show what the units can see.
        Frames(20);
        var engineer = Unit(Identity.EntityType.Engineer);
        Assert.Equal("Convert", Order_By_Cursor(engineer, Unit("Silo_Outpost")));
        Assert.Equal(new[] { "Engineer_Convert" }, Heard("_Convert"));
        // Each order is also checked by its effect: exactly one voice line heard, and the target
        // stored in the unit's component.
        Assert.Same(Unit("Silo_Outpost").GetComponent<Ownership>(), ((Serialized_Ownership_Reference)Inspector.Get(engineer.GetComponent<Conversion>(), "m_Conversion_Target")).Get());
        Assert.Equal("Hack_Computer", Order_By_Cursor(engineer, Unit(Identity.EntityType.Computer22)));
        Assert.Equal(new[] { "Engineer_Hack" }, Heard("_Hack"));
        Assert.True(((Serialized_Identity_Reference)Inspector.Get(engineer.GetComponent<Hacker>(), "m_Hack_Target")).Has());
        var humvee = Unit(Identity.EntityType.Humvee);
        // The raider must be gone before the repair order, as in the repair test.
        Assert.True(Run_Until(() => Unit("Raider") == null, 600));
        Assert.Equal("Repair", Order_By_Cursor(engineer, humvee));
        Assert.Equal(new[] { "Engineer_Repair" }, Heard("_Repair"));
        Assert.True(((Serialized_Health_Reference)Inspector.Get(engineer.GetComponent<Repair>(), "m_Repair_Target")).Has());

        var harvester = Unit("Harvester_WWA");
        Assert.Equal("Harvest", Order_By_Cursor(harvester, Fields("Fields_West")[1]));
        Assert.Equal(new[] { "Harvester_Harvest" }, Heard("_Harvest"));
        Assert.Equal(Harvester_Logic.HarvesterState.Moving_To_Resource, harvester.GetComponent<Harvester_Logic>().Get_State());
        // Forcing 10 collected gives the harvester a load. The refinery click then shows Deliver
        // and sends the harvester Moving_To_Refinery.
        Inspector.Set(harvester.GetComponent<Harvester_Logic>(), "m_Resource_Collected", 10);
        Assert.Equal("Deliver", Order_By_Cursor(harvester, Unit("Refinery_WWA")));
        Assert.Equal(new[] { "Harvester_Deliver" }, Heard("_Deliver"));
        Assert.Equal(Harvester_Logic.HarvesterState.Moving_To_Refinery, harvester.GetComponent<Harvester_Logic>().Get_State());

        var spy = Unit(Identity.EntityType.Spy);
        var plant = Unit(Identity.EntityType.PowerPlant);
        Assert.Equal("Bomb", Order_By_Cursor(spy, plant));
        Assert.Equal(new[] { "Spy_Bomb" }, Heard("_Bomb"));
        Assert.Same(plant, ((Serialized_Identity_Reference)Inspector.Get(spy.GetComponent<Bomb_Placer>(), "m_Bomb_Target")).Get());
    }

    [Fact]
    public void The_Spy_Lays_A_Bomb_Runs_Back_And_The_Target_Dies_By_Its_Hand()
    {
        var spy = Unit(Identity.EntityType.Spy);
        var plant = Unit(Identity.EntityType.PowerPlant);
        var start = spy.transform.position;
        // The point (6.2, 4.3) is passed with the target, and the bomb is found near x 6.2.
        Commands.Attack_Target(new[] { spy }, plant, new Vector2(6.2f, 4.3f));

        Assert.True(Run_Until(() => Object.FindObjectOfType<Bomb>() != null, 600));
        Assert.Equal(6.2f, Object.FindObjectOfType<Bomb>().transform.position.x, 1);
        Frames(60);
        // After 60 frames the spy is below x 6.1 while the plant is still at full health, so the
        // bomb has not gone off yet.
        Assert.True(spy.transform.position.x < 6.1f);
        Assert.Equal(plant.GetComponent<Health>().Get_Max_Health(), plant.GetComponent<Health>().Get_Health());
        int kills = Statistics.m_Units_Killed;

        Assert.True(Run_Until(() => plant == null, 240));
        // The plant's death counts as a player kill, so the bomb's harm is credited to the spy's
        // side.
        Assert.Equal(kills + 1, Statistics.m_Units_Killed);
        // The spy returns to within 0.06 of its start, and by then the bomb is gone.
        Assert.True(Run_Until(() => Vector2.Distance(spy.transform.position, start) < 0.06f, 600));
        Assert.Null(Object.FindObjectOfType<Bomb>());
    }
}
