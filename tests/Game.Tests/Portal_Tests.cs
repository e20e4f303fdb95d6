using Pathfinding;
using SuperTiled2Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// The north of the living level: units walk through the portals between its two maps (by the
/// player's click and by a patrol chain) and the view goes with them; the map-switch key; the door
/// that trigger actions open and close.
/// </summary>
public class Portal_Tests : Game_Test
{
    public Portal_Tests()
    {
        Game_Host.Load(Scenes.m_Living_Level);
        Frames(2);
    }

    static SuperMap West { get { return GameObject.Find(Scenes.m_West_Map_Name).GetComponent<SuperMap>(); } }
    static SuperMap East { get { return GameObject.Find(Scenes.m_East_Map_Name).GetComponent<SuperMap>(); } }
    static Identity Unit(string name) { return GameObject.Find(name).GetComponentInChildren<Identity>(); }

    /// <summary>The unit is shown in the game view, left of the menu bar.</summary>
    static bool In_View(Identity unit)
    {
        var screen = Camera.main.WorldToScreenPoint(unit.transform.position);
        return screen.x > 0f && screen.x < 1680f && screen.y > 0f && screen.y < 1080f;
    }

    /// <summary>The camera has come to the unit (the map's bounds may stop it short in y, not in x here).</summary>
    static void Assert_Camera_On(Identity unit)
    {
        Assert.Equal(unit.transform.position.x, Camera.main.transform.position.x, 2);
        Assert.True(In_View(unit));
    }

    static void Assert_Viewed(SuperMap map)
    {
        Assert.Same(map, SuperMap_Selector.Get_Active_SuperMap());
        Assert.True(SuperMap_Controller.Get(map).Get_Camera_Controller().gameObject.activeInHierarchy);
        Assert.False(SuperMap_Controller.Get(map == West ? East : West).Get_Camera_Controller().gameObject.activeInHierarchy);
    }

    [Fact]
    public void A_Click_Sends_A_Unit_Through_The_Portal_Then_The_Courier_Comes_Back_By_Its_Chain()
    {
        var soldier = Unit("Portal_Soldier");
        var courier = Unit("Courier");
        SuperMap_Controller.Get(West).Get_Camera_Controller().Move_Camera_To(Scenes.m_Portal_West);
        Frames(2);
        Assert.Equal("SuperMap_Exit_Entrance_And_Exit", GameObject.Find("SuperMap_Exit_West").transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite.name);
        Click_World(soldier.transform.position);
        var portal = Camera.main.WorldToScreenPoint(Scenes.m_Portal_West);
        Engine_Input.Mouse_Position(portal.x, portal.y);
        Frames(1);
        Assert.Equal("SuperMap_Exit", Engine.Cursor_Texture.name);
        Click_World(Scenes.m_Portal_West);
        // The player looks elsewhere meanwhile.
        SuperMap_Controller.Get(West).Get_Camera_Controller().Move_Camera_To(new Vector2(4f, 3f));

        Assert.True(Run_Until(() => soldier.Get_SuperMap() == East, 900));
        Assert.Same(SuperMap_Controller.Get(East).Get_EntitySpawn().transform, soldier.transform.parent.parent);
        Assert_Viewed(East);
        Assert_Camera_On(soldier);
        Assert.True(Run_Until(() => Vector2.Distance(soldier.transform.position, GameObject.Find("SuperMap_Exit_East").transform.Find("Patrol_Point_SuperMap_Exit/Exit_Target").position) < 0.06f, 600));

        // Its arrival sends the courier through the east portal onto the west map.
        Assert.True(Run_Until(() => courier.Get_SuperMap() == West, 900));
        Assert_Viewed(West);
        Assert_Camera_On(courier);
    }

    [Fact]
    public void The_Map_Key_Cycles_The_Discovered_Maps()
    {
        Assert.True(SuperMap_Controller.Get(East).Is_Discovered());
        Press(KeyCode.N);
        Assert_Viewed(East);
        Press(KeyCode.N);
        Assert_Viewed(West);

        // A map no unit of the player has set foot on is skipped.
        Inspector.Set(SuperMap_Controller.Get(East), "m_Discovered", false);
        Press(KeyCode.N);
        Assert_Viewed(West);
    }

    [Fact]
    public void The_View_Starts_On_The_Shown_Maps_Units_And_Comes_Back_There_From_The_Other_Map()
    {
        // Of the west map's player units, the chinook on its helipad stands nearest their middle.
        Assert.InRange(Vector2.Distance(Scenes.m_Helipad, Camera.main.transform.position), 0f, 0.01f);
        Press(KeyCode.N);
        Press(KeyCode.N);
        Assert.InRange(Vector2.Distance(Scenes.m_Helipad, Camera.main.transform.position), 0f, 0.01f);
    }

    static bool Door_Walkable()
    {
        var graph = AstarPath.active.data.FindGraph(g => g.name == Astar_Graph_Names.Ground_Small(West));
        return graph.GetNearestForce(Scenes.m_Door_Position, NNConstraint.None).node.Walkable;
    }

    [Fact]
    public void Trigger_Actions_Open_And_Close_The_Door_Which_Lets_Units_Through_Or_Blocks_Them()
    {
        var soldier = Unit("Door_Soldier");
        var inside = soldier.transform.position;
        var outside = new Vector3(3.6f, 6.8f, 0f);
        SuperMap_Controller.Get(West).Get_Camera_Controller().Move_Camera_To(Scenes.m_Door_Position);
        Frames(2);
        Click_World(soldier.transform.position);
        Click_World(outside);

        // The closed door holds the soldier back until the trigger opens it.
        Frames(120);
        var waiting = soldier.transform.position;
        Frames(20);
        Assert.Equal(waiting, soldier.transform.position);
        Assert.True(waiting.x < Scenes.m_Door_Position.x);
        Assert.False(Door_Walkable());

        Assert.True(Run_Until(() => Vector2.Distance(soldier.transform.position, outside) < 0.06f, 900));
        Assert.True(Door_Walkable());

        Assert.True(Run_Until(() => !Door_Walkable(), 900));
        Click_World(inside);
        Frames(300);
        Assert.True(soldier.transform.position.x > Scenes.m_Door_Position.x);
    }
}
