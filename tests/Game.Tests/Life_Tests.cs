using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;
using Xunit;

/// <summary>
/// The idle life in the living level's east south, as the Host builds it: roaming mutants, the worm
/// that digs in and out, the civilians who wander, fear a death and follow the commando, the guards
/// who go to look at a corpse, the hidden soldier who shoots only when up; and the wrecks that fade
/// and are removed. The player's orders are clicks on the east map.
/// </summary>
public class Life_Tests : Game_Test
{
    readonly float m_Start;

    public Life_Tests()
    {
        Game_Host.Load(Scenes.m_Living_Level);
        m_Start = Time.fixedTime;
        Frames(2);
    }

    /// <summary>Runs the game until the seconds since the level's start.</summary>
    void Run_To(float seconds)
    {
        while (Time.fixedTime - m_Start < seconds) Frames(1);
    }

    static Identity Unit(string name) { return GameObject.Find(name).GetComponentInChildren<Identity>(); }
    static SpriteRenderer Renderer(string name) { return GameObject.Find(name)?.GetComponent<SpriteRenderer>(); }
    static Identity Commando { get { return Unit("Commando_East"); } }
    static Transform Destination(Identity unit) { return unit.GetComponent<AIDestinationQueueSetter>().target; }
    static bool In_State(Identity unit, string state) { return unit.Get_Sprite_Logic().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state); }
    static float Seconds(int frames) { return frames / 60f; }

    /// <summary>The player switches the view to the east map (the commando has discovered it) and looks at the point.</summary>
    static void View_East(Vector2 at)
    {
        Press(KeyCode.N);
        var east = SuperMap_Selector.Get_Active_SuperMap();
        Assert.Equal(Scenes.m_East_Map_Name, east.name);
        SuperMap_Controller.Get(east).Get_Camera_Controller().Move_Camera_To(at);
        Frames(2);
    }

    static void Order_Commando_To(Vector2 ground)
    {
        Click_World(Commando.transform.position);
        Click_World(ground);
    }

    [Fact]
    public void A_Unit_Is_Heard_Only_While_Its_Map_Is_Viewed()
    {
        Sound_Logic.Play_Selection_Sound(Commando);
        Assert.Empty(Heard("_Select"));
        View_East(Commando.transform.position);
        Sound_Logic.Play_Selection_Sound(Commando);
        Assert.Equal(new[] { "Commando_WWA_Select" }, Heard("_Select"));
    }

    [Fact]
    public void Roaming_Mutants_Wander_Within_Their_Radius_And_Area()
    {
        var mutants = new[] { Unit("Mutant_1"), Unit("Mutant_2") };
        var starts = mutants.Select(m => m.transform.position).ToArray();
        var last = mutants.Select(m => Destination(m)?.position).ToArray();
        var roams = new int[2];
        for (int frame = 0; frame < 20 * 60; frame++)
        {
            Frames(1);
            for (int i = 0; i < 2; i++)
            {
                var target = Destination(mutants[i]);
                if (target == null || target == mutants[i].transform || target.position == last[i]) continue;
                last[i] = target.position;
                roams[i]++;
                Assert.True(mutants[i].GetComponent<Simple_Roaming>().Is_Roaming());
                Assert.InRange(Vector2.Distance(target.position, mutants[i].transform.position), 0f, Unit_Prefabs.m_Mutant_Roaming_Radius + 0.02f);
                Assert.True(Scenes.m_Mutant_Area.Contains(new Vector3(target.position.x, target.position.y, 0f)));
            }
        }
        Assert.All(roams, count => Assert.InRange(count, 2, 100));
        for (int i = 0; i < 2; i++) Assert.NotEqual(starts[i], mutants[i].transform.position);
    }

    [Fact]
    public void The_Worm_Digs_In_Out_Of_Harms_Way_And_Digs_Out_Again()
    {
        var worm = Unit("Worm");
        var roaming = worm.GetComponent<Worm_Roaming>();
        var health = worm.GetComponent<Health>();
        Assert.IsType<Health_Worm>(health);
        var bite = new List<Health.Damage> { new Health.Damage(Health.ArmorClass.None, 5f) };
        void Hit() { Attack.Damage_Targets(Commando, Ownership.Faction.West_World_Alliance, worm, false, new List<Identity.EntityType>(),
                                           new List<Collider2D> { worm.Get_Sprite_Logic().Get_Collider() }, 1, bite, worm.Get_SuperMap()); }

        Assert.True(Run_Until(() => roaming.Is_Dug_In(), 60 * 60));
        Frames(1);
        Assert.True(In_State(worm, "Dig_In"));
        Assert.False(health.Is_Vulnerable());
        Assert.False(worm.GetComponent<Attack>().enabled);
        Hit();
        Assert.Equal(30f, health.Get_Health());

        // The worm stays dug in until the dig-out has played.
        Assert.True(Run_Until(() => In_State(worm, "Dig_Out"), 60 * 60));
        Assert.True(roaming.Is_Dug_In());
        int frames = 0;
        while (roaming.Is_Dug_In() && frames < 120) { Frames(1); frames++; }
        Assert.InRange(Seconds(frames), Unit_Prefabs.m_Dig_Time - 0.05f, Unit_Prefabs.m_Dig_Time + 0.05f);
        Assert.True(In_State(worm, "Above"));
        Assert.True(health.Is_Vulnerable());
        Assert.True(worm.GetComponent<Attack>().enabled);
        Hit();
        Assert.Equal(25f, health.Get_Health());
    }

    [Fact]
    public void Civilians_Wander_Near_Home_And_Stand_Still_While_Idling()
    {
        var civilians = new[] { Unit("Civil_1"), Unit("Civil_2"), Unit("Civil_3") };
        var homes = civilians.Select(c => c.transform.position).ToArray();
        var moved = new bool[3];
        for (int frame = 0; frame < 20 * 60; frame++)
        {
            var timers = civilians.Select(c => (float)Inspector.Get(c.GetComponent<Civil_Logic>(), "m_Move_Time_Remaining")).ToArray();
            var idle = civilians.Select(c => In_State(c, "IDLES")).ToArray();
            Frames(1);
            for (int i = 0; i < 3; i++)
            {
                Assert.InRange(Vector2.Distance(civilians[i].transform.position, homes[i]), 0f, 0.42f);
                moved[i] |= Vector2.Distance(civilians[i].transform.position, homes[i]) > 0.05f;
                // The countdown to the next walk waits while the idle animation plays.
                if (idle[i] && timers[i] > 0f)
                {
                    Assert.Equal(timers[i], (float)Inspector.Get(civilians[i].GetComponent<Civil_Logic>(), "m_Move_Time_Remaining"));
                }
            }
        }
        Assert.All(moved, Assert.True);
    }

    [Fact]
    public void Civilians_Flee_When_One_Of_Them_Is_Shot_Nearby()
    {
        var victim = Unit("Civil_2");
        var others = new[] { Unit("Civil_1"), Unit("Civil_3") };
        View_East(new Vector2(22.4f, 1.6f));
        Click_World(Commando.transform.position);

        // The player's commando fires at the ground where the civilian stands (it never shoots
        // civilians on its own), from beyond their sight.
        var victim_logic = victim.GetComponent<Civil_Logic>();
        // It waits till the civilian stands still, the others near it (within the alert's reach)
        // but not in the line of fire.
        Assert.True(Run_Until(() => Destination(victim) != null && Vector2.Distance(victim.transform.position, Destination(victim).position) < 0.06f && (float)Inspector.Get(victim_logic, "m_Move_Time_Remaining") > 1.5f
                                    && others.All(civil => Vector2.Distance(civil.transform.position, victim.transform.position) is > 0.2f and < 0.75f), 30 * 60));
        Click_World(victim.transform.position, KeyCode.LeftControl);
        Assert.True(Run_Until(() => victim == null, 4 * 60));
        Press(KeyCode.X);

        foreach (var civil in others)
        {
            var logic = civil.GetComponent<Civil_Logic>();
            Assert.InRange((float)Inspector.Get(logic, "m_Fear_Time_Remaining"), 4f, 5f);
            Assert.Equal(2f * civil.GetComponent<Movement>().Get_Max_Speed(), civil.GetComponent<AIPath>().maxSpeed, 3);
            Assert.InRange(Vector2.Distance(Destination(civil).position, (Vector3)Inspector.Get(logic, "m_Move_Last_Position")), 0f, 0.6f);
            Assert.NotEqual(Commando.transform, Destination(civil));
        }

        // Fear ends after its time; the civilians wander calmly again.
        Frames(5 * 60);
        foreach (var civil in others)
        {
            Assert.Equal(0f, (float)Inspector.Get(civil.GetComponent<Civil_Logic>(), "m_Fear_Time_Remaining"));
        }
    }

    [Fact]
    public void Civilians_Follow_The_Commando_Once_They_See_It()
    {
        var civilians = new[] { Unit("Civil_1"), Unit("Civil_2"), Unit("Civil_3") };
        View_East(new Vector2(22.4f, 1.6f));
        Frames(3 * 60);
        Assert.All(civilians, civil => Assert.NotEqual(Commando.transform, Destination(civil)));

        // Ground beside the village (a click on a civilian, seen now, would select it).
        Order_Commando_To(new Vector2(21.7f, 1.2f));
        Assert.True(Run_Until(() => civilians.All(civil => Destination(civil) == Commando.transform), 12 * 60));

        // Where the commando goes, they go.
        Order_Commando_To(new Vector2(22.6f, 2.2f));
        Frames(10 * 60);
        Assert.All(civilians, civil =>
        {
            Assert.Equal(Commando.transform, Destination(civil));
            Assert.InRange(Vector2.Distance(civil.transform.position, Commando.transform.position), 0f, 0.5f);
        });
    }

    [Fact]
    public void Guards_Go_To_Look_At_Their_Sentrys_Corpse()
    {
        var sentry = GameObject.Find("Sentry");
        var guards = new[] { Unit("Guard_1"), Unit("Guard_2") };
        Assert.All(guards, guard => Assert.False(guard.GetComponent<Corpse_Detector>().Is_Moving_To_Corpse()));

        // The sentry stands in Substance D until it dies; its corpse stays.
        Assert.True(Run_Until(() => sentry.GetComponentInChildren<Identity>() == null, 15 * 60));
        var corpse = sentry.transform.Find("Sprite");
        Assert.Equal(LayerMask.NameToLayer(LayerNames.m_Corpses_EAO), corpse.gameObject.layer);

        Assert.True(Run_Until(() => guards.All(guard => guard.GetComponent<Corpse_Detector>().Is_Moving_To_Corpse()), 2 * 60));
        Frames(3 * 60);
        foreach (var guard in guards)
        {
            Assert.InRange(Vector2.Distance(Destination(guard).position, corpse.position), 0.6f, 0.7f);
            Assert.InRange(Vector2.Distance(guard.transform.position, corpse.position), 0f, 1.0f);
        }

        // Every few seconds each walks to another point around the corpse.
        var points = guards.Select(guard => Destination(guard).position).ToArray();
        Frames(7 * 60);
        for (int i = 0; i < 2; i++)
        {
            Assert.NotEqual(points[i], Destination(guards[i]).position);
            Assert.InRange(Vector2.Distance(Destination(guards[i]).position, corpse.position), 0.6f, 0.7f);
        }
    }

    [Fact]
    public void A_Guard_On_Its_Way_To_A_Corpse_Takes_Up_An_Enemy_It_Sees()
    {
        var sentry = GameObject.Find("Sentry");
        var guards = new[] { Unit("Guard_1"), Unit("Guard_2") };
        // The commando waits beyond the guards' sight, west of the sentry.
        View_East(new Vector2(24.6f, 1.2f));
        Order_Commando_To(new Vector2(25.2f, 0.8f));
        Assert.True(Run_Until(() => sentry.GetComponentInChildren<Identity>() == null, 15 * 60));
        Assert.True(Run_Until(() => guards.All(guard => guard.GetComponent<Corpse_Detector>().Is_Moving_To_Corpse()), 2 * 60));
        var corpse = sentry.transform.Find("Sprite").position;

        // When a guard sets out on a long way to the corpse's west side, the commando steps forward:
        // wherever the guard is on its way, it sees the commando before it arrives.
        Identity walker = null;
        Vector3 point = default;
        var points = guards.Select(guard => Destination(guard).position).ToArray();
        Assert.True(Run_Until(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                if (Destination(guards[i]).position == points[i]) continue;
                points[i] = Destination(guards[i]).position;
                if (points[i].x < corpse.x - 0.1f && Vector2.Distance(guards[i].transform.position, points[i]) > 0.9f) { walker = guards[i]; point = points[i]; }
            }
            return walker != null;
        }, 80 * 60));
        Assert.False(walker.GetComponent<Attack>().Has_Attack_Target());
        Order_Commando_To(new Vector2(26.3f, 0.9f));
        var sight = walker.GetComponentInChildren<Enemy_Detector>();
        Assert.True(Run_Until(() => sight.Get_Targets().Contains(Commando), 6 * 60));
        Assert.InRange(Vector2.Distance(walker.transform.position, point), 0.06f, 2f);
        Assert.True(Run_Until(() => walker.GetComponent<Attack>().Has_Attack_Target(), 3));
        Assert.Same(Commando, Target_Of(walker));
    }

    [Fact]
    public void The_Hidden_Soldier_Pops_Up_To_Shoot_And_Shoots_Only_When_Up()
    {
        var hidden = Unit("Soldier_Hidden");
        var sprite = (Sprite_Soldier_Hidden)hidden.Get_Sprite_Logic();
        bool Has_Shot() { return Object.FindObjectsOfType<Bullet_Logic>().Any(bullet => ((Serialized_Identity_Reference)Inspector.Get(bullet, "m_Attacker")).Get() == hidden); }
        View_East(new Vector2(24.4f, 2.4f));
        Assert.True(In_State(hidden, "Hidden"));

        Order_Commando_To(new Vector2(24.9f, 2.6f));
        Assert.True(Run_Until(() => !In_State(hidden, "Hidden"), 12 * 60));
        Assert.True(In_State(hidden, "Popping_Up"));
        Assert.Same(Commando, Target_Of(hidden));
        int frames = 0;
        while (!sprite.Can_Attack() && frames < 120) { Assert.False(Has_Shot()); Frames(1); frames++; }
        Assert.InRange(Seconds(frames), Unit_Prefabs.m_Pop_Up_Time - 0.05f, Unit_Prefabs.m_Pop_Up_Time + 0.05f);
        Assert.True(Run_Until(Has_Shot, 10));
        Assert.True(Run_Until(() => Commando.GetComponent<Health>().Get_Health() < 15f, 60));

        // Out of its range, it ducks back into cover and holds its fire.
        Order_Commando_To(new Vector2(23.6f, 1.6f));
        Assert.True(Run_Until(() => In_State(hidden, "Hidden"), 5 * 60));
        Frames(20);
        Assert.False(Has_Shot());
        Assert.Null(Target_Of(hidden));
    }

    [Fact]
    public void The_Commando_Uncovers_The_Fog_Over_Its_Sight()
    {
        var hidden = Unit("Soldier_Hidden");
        View_East(new Vector2(24.4f, 2.4f));
        // Toward 1.9 from the hidden soldier: it is seen as soon as it is inside the commando's sight (2.2).
        Order_Commando_To(new Vector2(24.1f, 1.7f));
        Assert.True(Run_Until(() => hidden.GetComponent<Fog_Of_War_Detected>().Is_Fog_Of_War_Detected(), 6 * 60));
        Assert.InRange(Vector2.Distance(Commando.transform.position, hidden.transform.position), 1.9f, 2.3f);
    }

    [Fact]
    public void Wrecks_Fade_After_Their_Fade_Delay_And_Are_Removed_After_Their_Destroy_Delay()
    {
        float Alpha(string name) { return Renderer(name).color.a; }
        // The old wreck fades from its fade delay (4 s) to its removal (12 s).
        Run_To(Scenes.m_Old_Wreck_Fade_Delay - 0.1f);
        Assert.Equal(1f, Alpha("Wreck_Old"));
        Run_To(8f);
        Assert.InRange(Alpha("Wreck_Old"), 0.48f, 0.52f);
        Run_To(Scenes.m_Old_Wreck_Destroy_Delay - 0.1f);
        Assert.InRange(Alpha("Wreck_Old"), 0f, 0.02f);
        Run_To(Scenes.m_Old_Wreck_Destroy_Delay + 0.1f);
        Assert.Null(Renderer("Wreck_Old"));

        // The humvee wreck keeps its prefab's delays: it fades from 20 s and is gone at 30 s.
        Run_To(19.9f);
        Assert.Equal(1f, Alpha("Wreck"));
        Run_To(25f);
        Assert.InRange(Alpha("Wreck"), 0.48f, 0.52f);
        Run_To(30.1f);
        Assert.Null(Renderer("Wreck"));
    }

    static Identity Target_Of(Identity identity)
    {
        return ((Serialized_Identity_Reference)Inspector.Get(identity.GetComponent<Attack>(), "m_Attack_Target")).Get();
    }
}
