using SuperTiled2Unity;
using UnityEngine;

/// <summary>
/// The living level's transport, in the west map's south and the sky over it. Water runs along the
/// south edge (the hovercraft's), with a beach that both the water and the land graphs hold. The
/// level designer's patrol points sit under the map's Trigger_Manager:
/// - the player's hovercraft brings two marines (boarded by a board point) along the water and
///   lands them at the shore (unboard-all point); a humvee, which no transporter carries, waits on
///   the beach; 25 s after the start a trigger action enables the reinforcements, a second
///   hovercraft with a marine who boards it at once (by the board point on the action's object),
///   and that hovercraft's own chain lands the marine;
/// - the player's chinook waits on its helipad for two riflemen (board point), flies to the landing
///   zone, drops a flare and lands there facing the landing angle, unloads them (unboard-all point),
///   takes off again and flies out of the map, where it is removed (fly, autodestroy);
/// - the player's airplane flies in from the west edge, drops its three paratroopers one after
///   another (paradrop point), flies back and is removed at the edge; each paratrooper, landed,
///   walks to the rally point;
/// - in the east an enemy patrol walks its chain: it breaks off to shoot an engineer it meets, walks
///   a forced leg past another without shooting, then attacks that one (attack point), and starts
///   over.
/// </summary>
public static partial class Scenes
{
    /// <summary>The west map's water and beach, relative to its origin: the water graph's bounds.</summary>
    public static readonly Bounds m_Water = new Bounds(new Vector3(6f, 0.65f, 0f), new Vector3(12f, 1.3f, 0f));
    /// <summary>The water proper, where land units cannot go: the beach is the strip above it.</summary>
    public static readonly Bounds m_Open_Water = new Bounds(new Vector3(6f, 0.5f, 0f), new Vector3(12f, 1f, 0f));

    public static readonly Vector2 m_Hovercraft_Start = new Vector2(1.0f, 0.5f);
    public static readonly Vector2 m_Hovercraft_Landing = new Vector2(2.5f, 0.5f);
    /// <summary>When the reinforcements' hovercraft appears, where, and where it lands its marine.</summary>
    public const float m_Reinforcement_Time = 25f;
    public static readonly Vector2 m_Reinforcement_Start = new Vector2(7.0f, 0.4f), m_Reinforcement_Landing = new Vector2(5.5f, 0.5f);
    public static readonly Vector2 m_Helipad = new Vector2(4.2f, 2.4f);
    public static readonly Vector2 m_Landing_Zone = new Vector2(6.2f, 2.4f);
    /// <summary>The chinook lands facing this way or the opposite one, whichever is nearer its heading.</summary>
    public const float m_Landing_Angle = 135f;
    public static readonly Vector2 m_Chinook_Exit = new Vector2(-0.4f, 3.0f);
    public static readonly Vector2 m_Airplane_Start = new Vector2(-0.4f, 3.3f);
    public static readonly Vector2 m_Drop_Zone = new Vector2(2.6f, 3.3f);
    /// <summary>Where a paratrooper lands, from where it left the airplane.</summary>
    public static readonly Vector3 m_Landing_Offset = new Vector3(0f, -1f, 0f);
    public const float m_Unboarding_Time = 0.6f;
    public const float m_Parachute_Time = 1.5f;
    public const int m_Paratroopers = 3;
    public static readonly Vector2 m_Rally_Point = new Vector2(1.6f, 2.0f);
    public static readonly Vector2[] m_Patrol_Points = { new Vector2(8.6f, 3.2f), new Vector2(9.6f, 3.2f), new Vector2(9.6f, 2.2f) };
    /// <summary>The patrol's waits before its second and third points.</summary>
    public const float m_Patrol_Delay_B = 1.5f, m_Patrol_Delay_C = 0.5f;

    static partial void Add_Transport(GameObject west, GameObject east)
    {
        const Ownership.Faction WWA = Ownership.Faction.West_World_Alliance;
        const Ownership.Faction EAO = Ownership.Faction.Empire_Ascending_Order;
        var controller = SuperMap_Controller_Of(west);
        var spawn = controller.transform.Find("EntitySpawn").gameObject;
        var trigger_manager = controller.transform.Find("Trigger_Manager").gameObject;
        var points = Prefab_Builder.Child(trigger_manager, "Patrol_Points");

        // The water: its graph's bounds, and the open water that the ground graphs leave out.
        Inspector.Set(controller.transform.Find("TileLayerBounds").GetComponent<TileLayerBounds>(), "m_Bounds_Water", m_Water);
        var water = Add_Wall(Prefab_Builder.Child(west, "Water", typeof(SuperObjectLayer)), m_Open_Water);
        water.name = "Open_Water";
        water.layer = LayerMask.NameToLayer(LayerNames.m_Obstacles_Land);

        // The hovercraft lands its marines at the shore.
        var hovercraft = Place(spawn, Unit_Prefabs.m_Hovercraft, WWA, m_Hovercraft_Start);
        var hovercraft_landing = Place_Patrol_Point<Patrol_Point_Unboard_All>(points, "Hovercraft_Landing", m_Hovercraft_Landing, 0.5f);
        Start_Patrol_At(hovercraft, Place_Patrol_Point<Patrol_Point_Move>(points, "Hovercraft_Start", m_Hovercraft_Start, 0f, hovercraft_landing));
        var marines_board = Place_Patrol_Point<Patrol_Point_Board>(points, "Marines_Board", m_Hovercraft_Start + new Vector2(0f, 0.8f), 0f);
        Inspector.Link(marines_board, "m_Transporter", Unit_Prefabs.Logic(hovercraft));
        Inspector.Set(marines_board, "m_Teleport", true);
        Start_Patrol_At(Place(spawn, Unit_Prefabs.m_Marine, WWA, new Vector2(0.8f, 1.6f)), marines_board).name = "Marine_1";
        Start_Patrol_At(Place(spawn, Unit_Prefabs.m_Marine, WWA, new Vector2(1.2f, 1.6f)), marines_board).name = "Marine_2";
        Place(spawn, Unit_Prefabs.m_Humvee, WWA, new Vector2(3.3f, 1.8f));

        // The reinforcements wait, inactive, for the action that enables them.
        var reinforcement = Place(spawn, Unit_Prefabs.m_Hovercraft, WWA, m_Reinforcement_Start);
        reinforcement.name = "Reinforcement_Hovercraft";
        var reinforcement_landing = Place_Patrol_Point<Patrol_Point_Unboard_All>(points, "Reinforcement_Landing", m_Reinforcement_Landing, 0.5f);
        Start_Patrol_At(reinforcement, Place_Patrol_Point<Patrol_Point_Move>(points, "Reinforcement_Start", m_Reinforcement_Start, 0f, reinforcement_landing));
        var reinforcement_marine = Place(spawn, Unit_Prefabs.m_Marine, WWA, m_Reinforcement_Start);
        reinforcement_marine.name = "Reinforcement_Marine";
        var reinforcements = Place_Patrol_Point<Patrol_Point_Board>(points, "Reinforcements", m_Reinforcement_Start, 0f);
        Inspector.Link(reinforcements, "m_Transporter", Unit_Prefabs.Logic(reinforcement));
        Inspector.Set(reinforcements, "m_Teleport", true);
        var spawn_transporter = reinforcements.gameObject.AddComponent<Trigger_Action_Spawn_Transporter>();
        Inspector.Link(spawn_transporter, "m_Original_Transporter", Unit_Prefabs.Logic(reinforcement));
        Inspector.Link(spawn_transporter, "m_Boarded_Unit", reinforcement_marine);
        reinforcement.SetActive(false);
        reinforcement_marine.SetActive(false);
        var reinforcement_start = Prefab_Builder.Child(trigger_manager, "Reinforcement_Game_Start", typeof(Trigger_Event_GameStart));
        Inspector.Link(reinforcement_start.GetComponent<Trigger_Event_GameStart>(), "m_Trigger_Action",
                       Timer(trigger_manager, "Reinforcement_Timer", m_Reinforcement_Time, reinforcements.gameObject));

        // The chinook: it waits for its riflemen, flies to the landing zone, unloads them and leaves.
        var chinook = Place(spawn, Unit_Prefabs.m_Chinook, WWA, m_Helipad);
        Inspector.Set(Unit_Prefabs.Logic(chinook).GetComponent<Chinook_Logic>(), "m_State", Chinook_Logic.States_Chinook.Landed);
        Inspector.Set(Unit_Prefabs.Logic(chinook).GetComponent<Chinook_Logic>(), "m_Landing_Angle", m_Landing_Angle);
        var chinook_exit = Place_Patrol_Point<Patrol_Point_Autodestroy>(points, "Chinook_Exit", m_Chinook_Exit, 0f);
        Inspector.Set(chinook_exit, "m_Silent", true);
        var chinook_leave = Place_Patrol_Point<Patrol_Point_Fly>(points, "Chinook_Leave", m_Landing_Zone, 1f, chinook_exit);
        var landing_zone = Place_Patrol_Point<Patrol_Point_Unboard_All>(points, "Landing_Zone", m_Landing_Zone, 3f, chinook_leave);
        var chinook_fly = Place_Patrol_Point<Patrol_Point_Fly>(points, "Chinook_Fly", m_Helipad, 5f, landing_zone);
        Inspector.Set(chinook_fly, "m_Land", true);
        Inspector.Set(chinook_fly, "m_Flare", true);
        // Nothing is aboard at the start, so the first point only starts the wait for the riflemen.
        Start_Patrol_At(chinook, Place_Patrol_Point<Patrol_Point_Unboard_All>(points, "Chinook_Wait", m_Helipad, 0f, chinook_fly));
        var riflemen_board = Place_Patrol_Point<Patrol_Point_Board>(points, "Riflemen_Board", m_Helipad + new Vector2(0f, -0.4f), 0f);
        Inspector.Link(riflemen_board, "m_Transporter", Unit_Prefabs.Logic(chinook));
        Start_Patrol_At(Place(spawn, Unit_Prefabs.m_Marine, WWA, m_Helipad + new Vector2(-0.4f, -0.4f)), riflemen_board).name = "Rifleman_1";
        Start_Patrol_At(Place(spawn, Unit_Prefabs.m_Marine, WWA, m_Helipad + new Vector2(0.4f, -0.4f)), riflemen_board).name = "Rifleman_2";

        // The airplane: in from the west edge, the paradrop, and back out.
        var airplane = Place(spawn, Unit_Prefabs.m_Airplane, WWA, m_Airplane_Start);
        var airplane_exit = Place_Patrol_Point<Patrol_Point_Autodestroy>(points, "Airplane_Exit", m_Airplane_Start, 0f);
        Inspector.Set(airplane_exit, "m_Silent", true);
        var airplane_return = Place_Patrol_Point<Patrol_Point_Move>(points, "Airplane_Return", m_Drop_Zone, 0.2f, airplane_exit);
        var paradrop = Place_Patrol_Point<Patrol_Point_Paradrop>(points, "Paradrop", m_Drop_Zone, 0.5f, airplane_return);
        var rally = Place_Patrol_Point<Patrol_Point_Move>(points, "Rally", m_Rally_Point, 0f);
        var landed = Place_Patrol_Point<Patrol_Point_Move>(points, "Paratroopers_Landed", m_Drop_Zone + (Vector2)m_Landing_Offset, 0f, rally);
        var order = (Transporter_Airplane.Parachute_Unboard_Order)Inspector.Get(paradrop, "m_Parachute_Unboard_Order");
        order.m_Unboarding_Time = m_Unboarding_Time;
        order.m_Landing_Time = m_Parachute_Time;
        order.m_Landing_Offset = m_Landing_Offset;
        Inspector.Link(order, "m_Patrol_Point_Landed", landed.gameObject);
        Start_Patrol_At(airplane, Place_Patrol_Point<Patrol_Point_Move>(points, "Airplane_Approach", m_Airplane_Start, 0f, paradrop));
        var airplane_board = Place_Patrol_Point<Patrol_Point_Board>(points, "Airplane_Board", m_Airplane_Start, 0f);
        Inspector.Link(airplane_board, "m_Transporter", Unit_Prefabs.Logic(airplane));
        Inspector.Set(airplane_board, "m_Teleport", true);
        for (int i = 1; i <= m_Paratroopers; i++)
        {
            Start_Patrol_At(Place(spawn, Unit_Prefabs.m_Paratrooper, WWA, m_Airplane_Start), airplane_board).name = "Paratrooper_" + i;
        }

        // The enemy patrol and the engineers it meets.
        var surveyor = Place(spawn, Unit_Prefabs.m_Engineer, WWA, new Vector2(10.3f, 2.6f));
        surveyor.name = "Surveyor";
        var sentry = Place(spawn, Unit_Prefabs.m_Engineer, WWA, new Vector2(8.5f, 1.5f));
        sentry.name = "Watchman";
        var patrol_c = Place_Patrol_Point<Patrol_Point_Attack>(points, "Patrol_C", m_Patrol_Points[2], m_Patrol_Delay_C);
        Inspector.Link(patrol_c, "m_Attack_Target", Unit_Prefabs.Logic(sentry));
        var patrol_b = Place_Patrol_Point<Patrol_Point_Move>(points, "Patrol_B", m_Patrol_Points[1], m_Patrol_Delay_B, patrol_c);
        Inspector.Set(patrol_b, "m_Forced", true);
        var patrol_a = Place_Patrol_Point<Patrol_Point_Move>(points, "Patrol_A", m_Patrol_Points[0], 1f, patrol_b);
        Inspector.Link(patrol_c, "m_Successor", patrol_a.gameObject);
        Start_Patrol_At(Place(spawn, Unit_Prefabs.m_Marine, EAO, m_Patrol_Points[0]), patrol_a).name = "Patrol";
    }

    /// <summary>
    /// A patrol point as the level designer places it: its position, the wait before a unit takes
    /// it up after the point before (always the same here), and the point after it.
    /// </summary>
    static T Place_Patrol_Point<T>(GameObject parent, string name, Vector2 position, float delay, Component successor = null) where T : Patrol_Point
    {
        var point = Prefab_Builder.Child(parent, name, typeof(T));
        point.transform.position = position;
        Inspector.Set(point.GetComponent<T>(), "m_Min_Delay", delay);
        Inspector.Set(point.GetComponent<T>(), "m_Max_Delay", delay);
        if (successor != null) Inspector.Link(point.GetComponent<T>(), "m_Successor", successor.gameObject);
        return point.GetComponent<T>();
    }

    /// <summary>The unit takes up its patrol at the point when the level starts.</summary>
    static GameObject Start_Patrol_At(GameObject unit, Patrol_Point point)
    {
        Inspector.Link(Unit_Prefabs.Logic(unit).GetComponentInChildren<Patrol_Point_Processor>(), "m_Patrol_Point", point.gameObject);
        return unit;
    }
}
