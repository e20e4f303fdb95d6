using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using SuperTiled2Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// The living level's transport, as the level holds it in the west map's south: the hovercraft and
/// its marines, the chinook and its riflemen, the airplane and its paratroopers, the enemy patrol,
/// the reinforcements and the level's end.
/// Boarding, unboarding, the chinook's flight and landing, the paradrop and the patrol chains run
/// from the patrol points the level places and from the player's clicks and keys.
/// </summary>
public class Transport_Tests : Game_Test
{
    readonly Transporter_Hovercraft m_Hovercraft;
    readonly Transporter_Chinook m_Chinook;
    readonly Transporter_Airplane m_Airplane;
    readonly Identity m_Marine_1, m_Marine_2, m_Rifleman_1, m_Rifleman_2, m_Humvee, m_Patrol, m_Surveyor, m_Sentry;
    readonly Identity[] m_Paratroopers;

    public Transport_Tests()
    {
        Game_Host.Load(Scenes.m_Living_Level);
        // Looked up before the first frame: passengers are hidden once aboard.
        m_Hovercraft = Unit("Hovercraft").GetComponent<Transporter_Hovercraft>();
        m_Chinook = Unit("Chinook").GetComponent<Transporter_Chinook>();
        m_Airplane = Unit("Airplane").GetComponent<Transporter_Airplane>();
        m_Marine_1 = Unit("Marine_1");
        m_Marine_2 = Unit("Marine_2");
        m_Rifleman_1 = Unit("Rifleman_1");
        m_Rifleman_2 = Unit("Rifleman_2");
        m_Humvee = Unit("Humvee");
        m_Patrol = Unit("Patrol");
        m_Surveyor = Unit("Surveyor");
        m_Sentry = Unit("Watchman");
        m_Paratroopers = Enumerable.Range(1, Scenes.m_Paratroopers).Select(i => Unit("Paratrooper_" + i)).ToArray();
        Frames(2);
    }

    static Identity Unit(string name) { return GameObject.Find(name).GetComponentInChildren<Identity>(true); }
    static T Point<T>(string name) where T : Patrol_Point { return GameObject.Find(name).GetComponent<T>(); }
    static SuperMap_Controller West { get { return SuperMap_Controller.Get(GameObject.Find(Scenes.m_West_Map_Name).GetComponent<SuperMap>()); } }
    static Identity[] Selected { get { return West.Get_UnitSelection().Get_Selected_Controllable_Units().ToArray(); } }
    static bool Alive(Identity identity) { return identity != null && identity.gameObject.activeInHierarchy; }
    static Chinook_Logic Chinook_Logic_Of(Transporter_Chinook chinook) { return chinook.GetComponent<Chinook_Logic>(); }
    static bool Door_Is(Transporter_Hovercraft hovercraft, string state) { return hovercraft.transform.parent.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state); }
    static bool Seated(Transporter_Hovercraft hovercraft, Identity unit)
    {
        // The seats are taken up each physics step, the hovercraft moves after: a frame's way apart at most.
        return hovercraft.transform.Find("Transport_Positions").Cast<Transform>().Any(seat => Vector2.Distance(seat.position, unit.transform.position) < 0.02f);
    }
    static Patrol_Point Patrol_Point_Of(Identity identity)
    {
        return ((Serialized_Patrol_Point_Reference)Inspector.Get(identity.GetComponent<Patrol_Point_Processor>(), "m_Patrol_Point")).Get();
    }
    static Identity Target_Of(Identity identity)
    {
        return ((Serialized_Identity_Reference)Inspector.Get(identity.GetComponent<Attack>(), "m_Attack_Target")).Get();
    }

    static void Right_Click()
    {
        Engine_Input.Mouse_Button(1, true);
        Frames(1);
        Engine_Input.Mouse_Button(1, false);
        Frames(1);
    }

    /// <summary>The west map's camera over the beach, so that the player's clicks reach it.</summary>
    static void Look_At_The_Beach() { West.Get_Camera_Controller().Move_Camera_To(new Vector2(2.5f, 1.6f)); Frames(2); }

    [Fact]
    public void Units_Board_By_Their_Board_Point_And_By_A_Click_Other_Types_And_Sides_Are_Refused()
    {
        // The marines' board point puts them aboard the hovercraft at once, on its seats; the
        // riflemen walk to the landed chinook and are hidden inside.
        Assert.True(m_Hovercraft.Boards_Unit(m_Marine_1) && m_Hovercraft.Boards_Unit(m_Marine_2));
        Frames(1);
        Assert.True(Alive(m_Marine_1) && Seated(m_Hovercraft, m_Marine_1) && Seated(m_Hovercraft, m_Marine_2));
        Assert.False(m_Chinook.Boards_Unit(m_Rifleman_1));
        Assert.True(Run_Until(() => m_Chinook.Boards_Unit(m_Rifleman_1) && m_Chinook.Boards_Unit(m_Rifleman_2), 300));
        Assert.False(Alive(m_Rifleman_1) || Alive(m_Rifleman_2));

        // Landed at the shore, a marine is sent aboard again by a click with the transport cursor.
        Assert.True(Run_Until(() => !m_Hovercraft.Has_Units_Boarded(), 600));
        Frames(90);
        Look_At_The_Beach();
        Click_World(m_Marine_1.transform.position);
        var marine = Selected.Single();
        Click_World(m_Hovercraft.transform.position);
        Assert.True(Run_Until(() => m_Hovercraft.Boards_Unit(marine), 300));
        Frames(2);
        Assert.True(Seated(m_Hovercraft, marine));

        // The humvee is of no type the hovercraft carries: the click does not board it.
        Right_Click();
        Click_World(m_Humvee.transform.position);
        Assert.Equal(new[] { m_Humvee }, Selected);
        Click_World(m_Hovercraft.transform.position);
        Frames(120);
        Assert.False(m_Hovercraft.Boards_Unit(m_Humvee));

        // The enemy's patrol cannot board the player's transporter, by the board point neither.
        Assert.False(m_Hovercraft.Can_Board(m_Patrol));
        var processor = m_Patrol.GetComponent<Patrol_Point_Processor>();
        processor.Set_Patrol_Point(Point<Patrol_Point_Board>("Marines_Board"));
        processor.Process_Patrol_Point();
        Frames(2);
        Assert.False(m_Hovercraft.Boards_Unit(m_Patrol));
    }

    [Fact]
    public void H_And_The_Unboard_Point_Unload_The_Hovercraft_At_The_Shore_And_The_Chinook_Only_When_Landed()
    {
        var chinook = Chinook_Logic_Of(m_Chinook);
        Look_At_The_Beach();
        // The chinook is selected on its helipad, with its riflemen aboard.
        Assert.True(Run_Until(() => m_Chinook.Boards_Unit(m_Rifleman_2), 300));
        Click_World(m_Chinook.transform.position);
        Assert.Equal(new[] { m_Chinook.GetComponent<Identity>() }, Selected);

        // The hovercraft's unboard point takes it to the shore, where its door opens before the
        // marines get out onto the land.
        bool boarded_while_opening = false;
        Assert.True(Run_Until(() =>
        {
            boarded_while_opening |= Door_Is(m_Hovercraft, "Door_Opening") && m_Hovercraft.Has_Units_Boarded();
            return !m_Hovercraft.Has_Units_Boarded();
        }, 600));
        Assert.True(boarded_while_opening && Door_Is(m_Hovercraft, "Door_Opened"));
        Assert.InRange(m_Hovercraft.transform.position.y, 0.9f, Scenes.m_Water.max.y);
        Frames(90);
        Assert.True(m_Marine_1.transform.position.y > Scenes.m_Open_Water.max.y && m_Marine_2.transform.position.y > Scenes.m_Open_Water.max.y);

        // In the air the chinook keeps its riflemen when H is pressed; landed, H lets them out.
        Assert.True(Run_Until(() => chinook.Get_State() == Chinook_Logic.States_Chinook.Flying, 600));
        Press(KeyCode.H);
        Assert.True(m_Chinook.Boards_Unit(m_Rifleman_1) && m_Chinook.Boards_Unit(m_Rifleman_2));
        Assert.True(Run_Until(() => chinook.Get_State() == Chinook_Logic.States_Chinook.Landed, 600));
        Press(KeyCode.H);
        Assert.False(m_Chinook.Has_Units_Boarded());
        Assert.True(Alive(m_Rifleman_1) && Alive(m_Rifleman_2));
        Assert.True(Vector2.Distance(m_Rifleman_1.transform.position, m_Chinook.transform.position) < 0.1f);

        // A marine sent aboard, the hovercraft goes out onto the water; H brings it back to the
        // shore, where it lets the marine out again.
        Right_Click();
        Click_World(m_Marine_1.transform.position);
        var marine = Selected.Single();
        Click_World(m_Hovercraft.transform.position);
        Assert.True(Run_Until(() => m_Hovercraft.Boards_Unit(marine), 300));
        Right_Click();
        Click_World(m_Hovercraft.transform.position);
        Click_World(new Vector3(1.5f, 0.3f, 0f));
        Assert.True(Run_Until(() => m_Hovercraft.GetComponent<AIPath>().reachedDestination && m_Hovercraft.transform.position.x < 1.6f, 600));
        Assert.True(Door_Is(m_Hovercraft, "Door_Closed"));
        Press(KeyCode.H);
        Assert.True(m_Hovercraft.Boards_Unit(marine));
        Assert.True(Run_Until(() => !m_Hovercraft.Has_Units_Boarded(), 600));
        Assert.True(Door_Is(m_Hovercraft, "Door_Opened"));
        Assert.InRange(m_Hovercraft.transform.position.y, 0.9f, Scenes.m_Water.max.y);
        Assert.True(Run_Until(() => marine.transform.position.y > Scenes.m_Open_Water.max.y && marine.GetComponent<AIPath>().reachedDestination, 300));
    }

    [Fact]
    public void The_Chinook_Flies_To_Its_Target_Lands_Beside_The_Flare_Facing_The_Landing_Angle_And_Takes_Off()
    {
        var chinook = Chinook_Logic_Of(m_Chinook);
        var landing_zone = GameObject.Find("Landing_Zone").transform;
        var ground = (GridGraph)AstarPath.active.data.FindGraph(graph => graph.name == Scenes.m_West_Map_Name + "/" + Unit_Prefabs.m_Graph_Vehicle);
        Assert.Equal(Chinook_Logic.States_Chinook.Landed, chinook.Get_State());

        // It takes off straight up, then flies at its flying height towards the landing zone, where
        // its flare burns.
        Assert.True(Run_Until(() => chinook.Get_State() == Chinook_Logic.States_Chinook.TakingOff, 600));
        Assert.Same(landing_zone, chinook.Get_Target());
        var flare = Object.FindObjectsOfType<Auto_Destroy>().Single(burning => burning.name.StartsWith(Unit_Prefabs.m_Flare.name)).transform;
        Assert.True(Vector2.Distance(flare.position, landing_zone.position) < 0.6f, "flare " + flare.position);
        Assert.True(Run_Until(() => chinook.Get_State() == Chinook_Logic.States_Chinook.Flying, 120));
        Assert.Equal(Scenes.m_Helipad.y + chinook.Get_Flying_Offset().y, m_Chinook.transform.position.y, 2);
        Frames(30);
        float heading = m_Chinook.transform.eulerAngles.z;
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(heading, 270f)) < 10f);

        // It comes down beside the flare, turned to the landing angle or its opposite, whichever
        // lies within a quarter turn of its heading; the ground under it is blocked while it stands.
        Assert.True(Run_Until(() => chinook.Get_State() == Chinook_Logic.States_Chinook.Landing, 600));
        Assert.True(Run_Until(() => chinook.Get_State() == Chinook_Logic.States_Chinook.Landed, 120));
        Assert.True(Vector2.Distance(m_Chinook.transform.position, flare.position) < 0.8f);
        float angle = m_Chinook.transform.eulerAngles.z;
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(angle, Scenes.m_Landing_Angle)) < 0.01f || Mathf.Abs(Mathf.DeltaAngle(angle, Scenes.m_Landing_Angle + 180f)) < 0.01f);
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(heading, angle)) <= 90f);
        Assert.False(ground.GetNearestForce(m_Chinook.transform.position, NNConstraint.None).node.Walkable);

        // After its unboarding point it takes off again, frees the ground and flies away.
        Assert.True(Run_Until(() => chinook.Get_State() == Chinook_Logic.States_Chinook.TakingOff, 300));
        Assert.True(Run_Until(() => chinook.Get_State() == Chinook_Logic.States_Chinook.Flying, 120));
        Assert.True(ground.GetNearestForce(m_Chinook.transform.position - chinook.Get_Flying_Offset(), NNConstraint.None).node.Walkable);
        Assert.Equal(GameObject.Find("Chinook_Exit").transform, chinook.Get_Target());
        Frames(60);
        Assert.True(m_Chinook.transform.position.x < landing_zone.position.x - 0.3f);
    }

    /// <summary>A shot of the enemy patrol that hits the unit.</summary>
    void Shoot(Identity unit)
    {
        Attack.Damage_Targets(m_Patrol, Ownership.Faction.Empire_Ascending_Order, unit, false, new List<Identity.EntityType>(),
                              new List<Collider2D> { unit.Get_Sprite_Logic().Get_Collider() }, 1,
                              new List<Health.Damage> { new Health.Damage(Health.ArmorClass.Light, 5f) }, unit.Get_SuperMap());
    }

    [Fact]
    public void The_Airplane_Drops_Its_Units_One_After_Another_Each_Lands_And_Follows_Its_Landed_Point()
    {
        var drops = new List<int>();
        var drop_positions = new List<Vector3>();
        var first = m_Paratroopers[0];
        var health = first.GetComponent<Health>();
        var parachute = first.GetComponent<Parachute>();
        Assert.True(m_Paratroopers.All(paratrooper => m_Airplane.Boards_Unit(paratrooper) && !Alive(paratrooper)));

        // They leave the airplane over the drop zone, one every unboarding time.
        for (int frame = 0; frame < 600 && drops.Count < m_Paratroopers.Length; frame++)
        {
            if (Alive(m_Paratroopers[drops.Count]))
            {
                drops.Add(frame);
                drop_positions.Add(m_Paratroopers[drops.Count - 1].transform.position);
                Assert.True(m_Paratroopers[drops.Count - 1].GetComponent<Parachute>().Is_Parachuting());
                if (drops.Count == 1)
                {
                    Assert.True(Vector2.Distance(drop_positions[0], Scenes.m_Drop_Zone) < 0.1f);
                }
                continue;
            }
            Frames(1);
        }
        Assert.Equal(m_Paratroopers.Length, drops.Count);
        Assert.InRange(drops[1] - drops[0], Scenes.m_Unboarding_Time * 60 - 5, Scenes.m_Unboarding_Time * 60 + 5);
        Assert.InRange(drops[2] - drops[1], Scenes.m_Unboarding_Time * 60 - 5, Scenes.m_Unboarding_Time * 60 + 5);
        Assert.False(m_Airplane.Has_Units_Boarded());

        // The first falls towards its landing point and cannot be hurt on the way down.
        Assert.True(first.transform.position.y < drop_positions[0].y && first.transform.position.y > drop_positions[0].y + Scenes.m_Landing_Offset.y);
        Shoot(first);
        Assert.Equal(15f, health.Get_Health());
        Assert.True(Run_Until(() => !parachute.enabled, 120));
        Assert.True(Vector2.Distance(first.transform.position, drop_positions[0] + Scenes.m_Landing_Offset) < 0.01f);
        Shoot(first);
        Assert.Equal(15f, health.Get_Health());

        // Landed, it can be hurt, and walks on to the rally point its landed patrol point names.
        Assert.True(Run_Until(() => !parachute.Is_Parachuting(), 60));
        Assert.Same(Point<Patrol_Point_Move>("Paratroopers_Landed"), Patrol_Point_Of(first));
        Shoot(first);
        Assert.Equal(10f, health.Get_Health());
        Frames(30);
        Assert.True(Vector2.Distance(first.transform.position, Scenes.m_Rally_Point) < Vector2.Distance(drop_positions[0] + Scenes.m_Landing_Offset, Scenes.m_Rally_Point));

        // Boarded again by the board point and dropped again, it falls for the whole landing time anew.
        var processor = first.GetComponent<Patrol_Point_Processor>();
        processor.Set_Patrol_Point(Point<Patrol_Point_Board>("Airplane_Board"));
        processor.Process_Patrol_Point();
        Assert.True(m_Airplane.Boards_Unit(first) && !Alive(first));
        Point<Patrol_Point_Paradrop>("Paradrop").Action(m_Airplane.GetComponent<Identity>());
        var second_drop = first.transform.position;
        Frames(30);
        Assert.True(parachute.Is_Parachuting() && parachute.enabled);
        Assert.True(first.transform.position.y < second_drop.y - 0.1f && first.transform.position.y > second_drop.y + Scenes.m_Landing_Offset.y);

        // Every one of them gets to the rally point.
        Assert.True(Run_Until(() => m_Paratroopers.All(paratrooper => Vector2.Distance(paratrooper.transform.position, Scenes.m_Rally_Point) < 0.1f), 900));

        // The engine's sound, from the airplane's first move point, fell off with the zoom.
        Assert_Falloff_Follows_The_Zoom("Airplane_Engine");
    }

    [Fact]
    public void A_Move_Point_To_The_Nearest_Reachable_Spot_Is_Finished_By_Each_Unit_That_Shares_It()
    {
        // The hovercraft's nearest reachable spot is on the water, a marine's on the land.
        var marine = GUID_Manager.Instantiate_Serialized(Unit_Prefabs.m_Marine, new Vector3(3.3f, 2.2f, 0f), Quaternion.identity, West.Get_EntitySpawn().transform).GetComponentInChildren<Identity>();
        Inspector.Set(marine.GetComponent<Ownership>(), "m_Owner", Ownership.Faction.West_World_Alliance);
        var hovercraft = m_Hovercraft.GetComponent<Identity>();
        var landed = Point<Patrol_Point_Move>("Paratroopers_Landed");
        landed.Set_Nearest_Reachable_Position(true);
        Frames(2);
        foreach (var unit in new[] { hovercraft, marine })
        {
            unit.GetComponent<Patrol_Point_Processor>().Set_Patrol_Point(landed);
            unit.GetComponent<Patrol_Point_Processor>().Process_Patrol_Point();
        }
        Assert.True(Run_Until(() => Patrol_Point_Of(hovercraft) != landed && Patrol_Point_Of(marine) != landed, 1200));
    }

    [Fact]
    public void A_Patrol_Works_Through_Its_Chain_Waits_Breaks_Off_To_Fight_But_Not_On_A_Forced_Point()
    {
        var processor = m_Patrol.GetComponent<Patrol_Point_Processor>();
        var destination = m_Patrol.GetComponent<AIDestinationQueueSetter>();
        var detector = m_Patrol.transform.parent.GetComponentInChildren<Enemy_Detector>();
        var successor_timer = (SerializableTimerController.SerializableTimer)Inspector.Get(processor, "m_Timer_Successor");
        var point_a = Point<Patrol_Point_Move>("Patrol_A");
        var point_b = Point<Patrol_Point_Move>("Patrol_B");
        var point_c = Point<Patrol_Point_Attack>("Patrol_C");
        Assert.Same(point_a, Patrol_Point_Of(m_Patrol));
        Assert.Same(point_b.transform, destination.target);

        // On its way to the second point it meets an engineer: it breaks off, shoots it, and goes on.
        Assert.True(Run_Until(() => Target_Of(m_Patrol) == m_Surveyor, 600));
        Assert.Same(point_a, Patrol_Point_Of(m_Patrol));
        Assert.True(m_Patrol.transform.position.x < point_b.transform.position.x - 0.1f);
        Assert.True(Run_Until(() => m_Surveyor == null, 600));
        Assert.True(Run_Until(() => destination.target == point_b.transform && m_Patrol.GetComponent<AIPath>().maxSpeed > 0f, 60));

        // At the second point it waits the point's delay before it takes the point up.
        Assert.True(Run_Until(() => successor_timer.Is_Active(), 600));
        Assert.True(Vector2.Distance(m_Patrol.transform.position, point_b.transform.position) < 0.1f);
        int arrived = Time.frameCount;
        Assert.True(Run_Until(() => Patrol_Point_Of(m_Patrol) == point_b, 200));
        Assert.InRange(Time.frameCount - arrived, Scenes.m_Patrol_Delay_B * 60 - 5, Scenes.m_Patrol_Delay_B * 60 + 5);

        // The second point is forced: on the leg to the third it passes the other engineer in sight
        // without shooting.
        bool seen = false;
        Assert.True(Run_Until(() =>
        {
            if (Patrol_Point_Of(m_Patrol) == point_c) return true;
            Assert.True(Target_Of(m_Patrol) == null);
            seen |= detector.Is_Entity_Visible(m_Sentry);
            return false;
        }, 900));
        Assert.True(seen);
        Assert.True(Vector2.Distance(m_Patrol.transform.position, point_c.transform.position) < 0.1f);

        // The third point orders the attack on that engineer; then the chain starts over.
        Assert.True(Run_Until(() => Target_Of(m_Patrol) == m_Sentry, 60));
        Assert.True(Run_Until(() => m_Sentry == null, 600));
        Assert.True(Run_Until(() => Patrol_Point_Of(m_Patrol) == point_a, 200));
        Assert.True(Run_Until(() => Patrol_Point_Of(m_Patrol) == point_b, 600));
    }

    [Fact]
    public void Passengers_Die_With_Their_Transporter()
    {
        Assert.True(m_Hovercraft.Boards_Unit(m_Marine_1));
        m_Hovercraft.GetComponent<Health>().Set_Health(0f);
        Frames(2);
        Assert.True(m_Marine_1 == null && m_Marine_2 == null && m_Hovercraft == null);

        // Shot down on its way, the chinook still finishes its fly point, whose action here sends the
        // reinforcements.
        ((Serialized_Trigger_Action_Reference)Inspector.Get(Point<Patrol_Point_Fly>("Chinook_Fly"), "m_Trigger_Action_Finished")).Set(Point<Patrol_Point_Board>("Reinforcements").GetComponent<Trigger_Action>());
        Assert.True(Run_Until(() => Chinook_Logic_Of(m_Chinook).Get_State() == Chinook_Logic.States_Chinook.Flying, 600));
        m_Chinook.GetComponent<Health>().Set_Health(0f);
        Frames(2);
        Assert.True(m_Rifleman_1 == null && m_Rifleman_2 == null);
        Assert.True(Alive(m_Humvee));
        Assert.True(West.Get_EntitySpawn().transform.Find("Reinforcement_Hovercraft").gameObject.activeInHierarchy);
    }

    [Fact]
    public void A_Paratrooper_Killed_Aboard_Does_Not_Hold_Up_The_Others()
    {
        Assert.True(m_Paratroopers.All(paratrooper => m_Airplane.Boards_Unit(paratrooper)));
        m_Paratroopers[0].GetComponent<Health>().Set_Health(0f);
        Assert.True(Run_Until(() => Alive(m_Paratroopers[1]), 600));
    }

    [Fact]
    public void Reinforcements_Land_Their_Marine_And_The_End_Clears_The_East_Map_And_Wins_With_No_Map_After()
    {
        // The hovercraft and its marine wait, inactive, for the reinforcements' time.
        var spawn = West.Get_EntitySpawn().transform;
        var hovercraft = spawn.Find("Reinforcement_Hovercraft").GetComponentInChildren<Transporter_Hovercraft>(true);
        var marine = spawn.Find("Reinforcement_Marine").GetComponentInChildren<Identity>(true);
        var east_enemies = Object.FindObjectsOfType<Identity>().Where(unit => unit.GetComponent<Ownership>().Get_Owner() == Ownership.Faction.Empire_Ascending_Order && unit.Get_SuperMap().name == Scenes.m_East_Map_Name).ToArray();
        Assert.False(hovercraft.gameObject.activeInHierarchy || marine.gameObject.activeInHierarchy);
        Assert.True(Run_Until(() => hovercraft.gameObject.activeInHierarchy, 1600));
        Assert.Equal(Scenes.m_Reinforcement_Time, Time.time, 1);
        Frames(1);
        Assert.True(hovercraft.Boards_Unit(marine) && Seated(hovercraft, marine));
        Assert.True(Run_Until(() => !hovercraft.Has_Units_Boarded(), 600));
        Assert.True(Vector2.Distance(hovercraft.transform.position, Scenes.m_Reinforcement_Landing) < 1f);
        Assert.True(Run_Until(() => marine.transform.position.y > Scenes.m_Open_Water.max.y && marine.GetComponent<AIPath>().reachedDestination, 300));

        // At the end the opponent's units on the east map die, its patrol on the west map stays, and the level is won.
        Assert.True(Run_Until(() => Time.time >= Scenes.m_Living_End_Time - 0.1f, 1200));
        Assert.Contains(east_enemies, Alive);
        Assert.True(Run_Until(() => Level_State.Get_Level_State().Has_Won(), 30));
        Frames(2);
        Assert.DoesNotContain(east_enemies, Alive);
        Assert.True(Alive(m_Patrol));
        Assert.True(Run_Until(() => Scene_Name == Scenes.m_Victory, 600));
        Frames(2);
        Assert.Equal("VICTORY", Text_Of("Victory_State_Label"));
        Click("Next");
        Assert.True(Engine.Quit_Requested);
    }
}
