using SuperTiled2Unity;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The two portals of the living level pair by this id.</summary>
    public const int m_Portal_Exit_Id = 1;
    public static readonly Vector2 m_Portal_West = new Vector2(8f, 7.3f);
    public static readonly Vector2 m_Portal_East = new Vector2(26f, 7.3f);
    /// <summary>The room in the west map's north-west corner: walls in its south and east, the map's edges in its west and north, the door in its east wall.</summary>
    public static readonly Vector2 m_Door_Position = new Vector2(3f, 6.8f);
    /// <summary>After the game's start the door opens, and some time after that it closes again.</summary>
    public const float m_Door_Open_Time = 3f;
    public const float m_Door_Close_Delay = 8f;

    /// <summary>
    /// The north of both maps: a pair of portals between them, a player's soldier by the west one, a
    /// courier on the east map that runs its patrol chain through the east portal once the first
    /// unit has come through the west one, and a room whose door trigger actions open and close,
    /// with a player's soldier inside.
    /// </summary>
    static partial void Add_Portals_And_Doors(GameObject west, GameObject east)
    {
        var west_spawn = SuperMap_Controller_Of(west).transform.Find("EntitySpawn").gameObject;
        var east_spawn = SuperMap_Controller_Of(east).transform.Find("EntitySpawn").gameObject;
        var west_portal = Portal(Place(west_spawn, Unit_Prefabs.m_SuperMap_Exit, Ownership.Faction.Neutral_Player, m_Portal_West), "SuperMap_Exit_West");
        var east_portal = Portal(Place(east_spawn, Unit_Prefabs.m_SuperMap_Exit, Ownership.Faction.Neutral_Player, m_Portal_East), "SuperMap_Exit_East");
        Place(west_spawn, Unit_Prefabs.m_Portal_Soldier, Ownership.Faction.West_World_Alliance, new Vector2(8.5f, 6.9f)).name = "Portal_Soldier";
        var courier = Place(east_spawn, Unit_Prefabs.m_Portal_Soldier, Ownership.Faction.West_World_Alliance, new Vector2(26.6f, 6.8f));
        courier.name = "Courier";

        // The courier's chain: to the east portal's entrance, through it, to the west portal's exit.
        var points = Prefab_Builder.Child(east, "Patrol_Points_North", typeof(SuperObjectLayer));
        var to_exit = Prefab_Builder.Child(points, "Courier_To_SuperMap_Exit", typeof(Patrol_Point_Move_To_SuperMap_Exit));
        to_exit.transform.position = courier.transform.position;
        Inspector.Link(to_exit.GetComponent<Patrol_Point_Move_To_SuperMap_Exit>(), "m_Patrol_Point_SuperMap_Exit", east_portal);
        var east_triggers = Prefab_Builder.Child(SuperMap_Controller_Of(east).transform.Find("Trigger_Manager").gameObject, "Portals_And_Doors");
        var orders = Prefab_Builder.Child(east_triggers, "Courier_Orders", typeof(Trigger_Action_Set_Patrol));
        Inspector.Link(orders.GetComponent<Trigger_Action_Set_Patrol>(), "m_Patrols", courier);
        Inspector.Link(orders.GetComponent<Trigger_Action_Set_Patrol>(), "m_Patrol_Point", to_exit);
        // The call runs once: it removes itself.
        var call = Prefab_Builder.Child(east_triggers, "Courier_Call", typeof(Trigger_Action_Multiple));
        var call_done = Prefab_Builder.Child(east_triggers, "Courier_Call_Done", typeof(Trigger_Action_Destroy));
        Inspector.Link(call_done.GetComponent<Trigger_Action_Destroy>(), "m_Destruction_Targets", call);
        Inspector.Link(call.GetComponent<Trigger_Action_Multiple>(), "m_Trigger_Actions", orders, call_done);
        Inspector.Link(west_portal.GetComponent<Patrol_Point>(), "m_Trigger_Action_Finished", call);

        Add_Door_Room(west, west_spawn);
    }

    /// <summary>The portal's exit id, and its move points' links: the entrance leads onto the portal, the exit to its target.</summary>
    static GameObject Portal(GameObject unit, string name)
    {
        unit.name = name;
        var portal = unit.transform.Find(Unit_Prefabs.m_Patrol_Point_SuperMap_Exit).gameObject;
        Inspector.Set(portal.GetComponent<Patrol_Point_SuperMap_Exit>(), "m_Exit_Id", m_Portal_Exit_Id);
        Inspector.Link(portal.transform.Find("Patrol_Point_Move_Entrance").GetComponent<Patrol_Point_Move>(), "m_Successor", portal);
        Inspector.Link(portal.transform.Find(Unit_Prefabs.m_Patrol_Point_Move_Exit).GetComponent<Patrol_Point_Move>(), "m_Successor",
                       portal.transform.Find(Unit_Prefabs.m_Exit_Target).gameObject);
        return portal;
    }

    /// <summary>
    /// The room, its door and the soldier inside; at the game's start a timer starts, which opens
    /// the door and starts the timer that closes it.
    /// </summary>
    static void Add_Door_Room(GameObject west, GameObject spawn)
    {
        var walls = Prefab_Builder.Child(west, "Obstacles_North", typeof(SuperObjectLayer));
        Add_Wall(walls, new Bounds(new Vector3(1.5f, 5.5f, 0f), new Vector3(3.2f, 0.1f, 0f)));
        Add_Wall(walls, new Bounds(new Vector3(3f, 5.975f, 0f), new Vector3(0.1f, 1.05f, 0f)));
        Add_Wall(walls, new Bounds(new Vector3(3f, 7.6f, 0f), new Vector3(0.1f, 1f, 0f)));
        var door = Object.Instantiate(Unit_Prefabs.m_Door, spawn.transform);
        door.name = "Door";
        door.transform.position = m_Door_Position;
        var parent = spawn.GetComponent<SerializedGameObject>();
        parent.Set_NextChildID(parent.Get_NextChildID() + 1);
        door.GetComponent<SerializedGameObject>().Set_ChildID(parent.Get_NextChildID());
        Place(spawn, Unit_Prefabs.m_Soldier, Ownership.Faction.West_World_Alliance, new Vector2(2.6f, 6.8f)).name = "Door_Soldier";

        var triggers = Prefab_Builder.Child(SuperMap_Controller_Of(west).transform.Find("Trigger_Manager").gameObject, "Portals_And_Doors");
        var open = Prefab_Builder.Child(triggers, "Open_Door", typeof(Trigger_Action_Door));
        Inspector.Set(open.GetComponent<Trigger_Action_Door>(), "m_Open", true);
        Inspector.Link(open.GetComponent<Trigger_Action_Door>(), "m_Doors", door);
        var close = Prefab_Builder.Child(triggers, "Close_Door", typeof(Trigger_Action_Door));
        Inspector.Link(close.GetComponent<Trigger_Action_Door>(), "m_Doors", door);
        var close_timer = Timer(triggers, "Door_Close_Timer", m_Door_Close_Delay, close);
        var opening = Prefab_Builder.Child(triggers, "Door_Opening", typeof(Trigger_Action_Multiple));
        Inspector.Link(opening.GetComponent<Trigger_Action_Multiple>(), "m_Trigger_Actions", open, close_timer);
        var open_timer = Timer(triggers, "Door_Open_Timer", m_Door_Open_Time, opening);
        var start = Prefab_Builder.Child(triggers, "Door_Game_Start", typeof(Trigger_Event_GameStart));
        Inspector.Link(start.GetComponent<Trigger_Event_GameStart>(), "m_Trigger_Action", open_timer);
    }
}
