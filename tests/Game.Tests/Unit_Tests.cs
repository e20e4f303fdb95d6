/*
 * Checks single unit behaviour in a running level: stats set by balancing, picking targets, damage
 * and death, bullets, the humvee turret, grenades, melee bites and paths around a wall. Each test
 * spawns units through the Level_Test helpers, advances frames and checks components such as
 * Health, Attack, Movement and the turret's Animator. Where there is no getter, Inspector.Get
 * reads a private field by its name. A soldier's 15 health is the full health baseline that most
 * tests compare against.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Unit_Tests : Level_Test
{
    [Fact]
    public void Balancing_Gives_Each_Unit_The_Stats_Of_Its_Type()
    {
        var soldier = Spawn(Unit_Prefabs.m_Soldier, WWA, 6f, 1f);
        var humvee = Spawn(Unit_Prefabs.m_Humvee, WWA, 7f, 1f);
        // One frame lets the balancing values reach the new units before they are read.
        Frames(1);

        Assert.Equal(15f, Health_Of(soldier).Get_Health());
        Assert.Equal(Health.ArmorClass.Light, Inspector.Get(Health_Of(soldier), "m_Armor_Class"));
        Assert.Equal(0.2f, soldier.GetComponent<Movement>().Get_Max_Speed());
        // Movement and the pathfinding AIPath must both carry the same top speed of 0.2, or the
        // two would drift apart.
        Assert.Equal(0.2f, soldier.GetComponent<Pathfinding.AIPath>().maxSpeed);
        var damage = (List<Health.Damage>)Inspector.Get(soldier.GetComponent<Attack_Range>(), "m_Damage");
        // The soldier's damage table has one entry for each armour class, in order from None to
        // Hyper_Heavy.
        Assert.Equal(new[] { Health.ArmorClass.None, Health.ArmorClass.Light, Health.ArmorClass.Medium, Health.ArmorClass.Heavy, Health.ArmorClass.Hyper_Heavy },
                     damage.Select(d => d.Get_Armor_Class()));

        // The humvee is checked through its maximum health, with medium armour.
        Assert.Equal(75f, Health_Of(humvee).Get_Max_Health());
        Assert.Equal(Health.ArmorClass.Medium, Inspector.Get(Health_Of(humvee), "m_Armor_Class"));
    }

    [Fact]
    public void A_Seen_Enemy_Is_Attacked_And_Own_Units_Are_Not()
    {
        var soldier = Spawn(Unit_Prefabs.m_Soldier, WWA, 6f, 1f);
        var ally = Spawn(Unit_Prefabs.m_Soldier, WWA, 6.4f, 1f);
        // Thirty frames with only WWA units present leave the soldier without a target.
        Frames(30);
        Assert.Null(Target_Of(soldier));

        var enemy = Spawn(Unit_Prefabs.m_Soldier, EAO, 7.2f, 1f);
        Assert.True(Run_Until(() => Target_Of(soldier) == enemy, 60));
        // Once the soldier has the enemy, the ally at 6.4, only 0.8 from it, has already picked it
        // too, with no further wait.
        Assert.Equal(enemy, Target_Of(ally));
    }

    [Fact]
    public void A_Hit_Takes_Damage_From_The_Armour_Table_And_A_Death_Removes_The_Unit()
    {
        var victim = Spawn(Unit_Prefabs.m_Soldier, WWA, 6f, 1f);
        // The soldier never moves or fights back, so only the enemy's shots count.
        victim.GetComponent<Attack>().Set_Auto_Attack(false);
        var shooter = Spawn(Unit_Prefabs.m_Soldier, EAO, 6.8f, 1f);
        Frames(1);

        // This waits only for the first hit, so exactly one shot has landed when the range below
        // is checked.
        Assert.True(Run_Until(() => Health_Of(victim).Get_Health() < 15f, 120));
        // A soldier's shot does 2 to 3 against light armour.
        Assert.InRange(Health_Of(victim).Get_Health(), 12f, 13f);

        Assert.True(Run_Until(() => victim == null, 600));
        // The corpse is the only Sprite_Logic with no m_Identity, and Single fails if there is
        // none or more than one.
        var corpse = Object.FindObjectsOfType<Sprite_Logic>().Single(s => s.m_Identity == null);
        Assert.Equal(LayerMask.NameToLayer(LayerNames.m_Corpses_WWA), corpse.gameObject.layer);
        Assert.Equal(1, Statistics_Tracker.Get().Get_Data().m_Units_Lost);
        // The shooter drops its target once the victim is gone.
        Assert.Null(Target_Of(shooter));
    }

    [Fact]
    public void A_Dying_Unit_Spawns_Its_Death_Prefabs_And_Tells_Its_Subscribers()
    {
        var humvee = Spawn(Unit_Prefabs.m_Humvee, EAO, 6f, 1f);
        // The killer is far away at (7.9, 4.5), so only the credit passed to Set_Health ties it to
        // the death.
        var killer = Spawn(Unit_Prefabs.m_Soldier, WWA, 7.9f, 4.5f);
        Frames(2);

        Health_Of(humvee).Set_Health(0f, killer);
        Frames(1);

        Assert.True(humvee == null);
        // Exactly one spawned prefab whose name starts with Humvee_Wreck must exist after the
        // death.
        Assert.Single(Object.FindObjectsOfType<SerializedPrefabInstance>(), p => p.name.StartsWith("Humvee_Wreck"));
        Assert.Equal(1, Statistics_Tracker.Get().Get_Data().m_Units_Killed);
    }

    [Fact]
    public void Ranged_Units_Fire_Bullets_That_Fly_To_The_Target()
    {
        var target = Spawn(Unit_Prefabs.m_Soldier, WWA, 6f, 1f);
        target.GetComponent<Attack>().Set_Auto_Attack(false);
        Spawn(Unit_Prefabs.m_Soldier, EAO, 6.9f, 1f);

        Assert.True(Run_Until(() => Bullets_In_Flight() > 0, 120));
        // Health is still 15 while the bullet flies, so damage waits for the hit and is not dealt
        // when the shot is fired.
        Assert.Equal(15f, Health_Of(target).Get_Health());
        // The bullet must land within 60, and only then does health fall.
        Assert.True(Run_Until(() => Bullets_In_Flight() == 0, 60));
        Assert.True(Health_Of(target).Get_Health() < 15f);
    }

    [Fact]
    public void A_Humvees_Turret_Turns_To_Its_Target_And_Its_Shots_Start_At_The_Muzzle_Of_Its_Facing()
    {
        var humvee = Spawn(Unit_Prefabs.m_Humvee, WWA, 6f, 1f);
        var north_east = Spawn(Unit_Prefabs.m_Soldier, EAO, 6.5f, 1.5f);
        var west = Spawn(Unit_Prefabs.m_Soldier, EAO, 5.1f, 1f);
        north_east.GetComponent<Attack>().Set_Auto_Attack(false);
        west.GetComponent<Attack>().Set_Auto_Attack(false);
        var turret = humvee.transform.parent.GetComponentInChildren<Sprite_Humvee_Turret>().GetComponent<Animator>();
        // Angle from straight up, counterclockwise positive, shifted into 0 to 360: a point due
        // west of the humvee gives 90, and north_east at (+0.5, +0.5) gives 315.
        float Angle_To(Vector3 point) { return (Vector2.SignedAngle(Vector2.up, point - humvee.transform.position) + 360f) % 360f; }

        // The first shot starts at the muzzle on the side of the nearer enemy, and the turret faces it.
        Assert.True(Run_Until(() => Bullets_In_Flight() > 0, 120));
        // North_east is about 0.71 away and west 0.9, so the first shot goes to north_east.
        var start = Object.FindObjectOfType<Bullet_Logic>().transform.position;
        // The shot starts 0.1 to 0.2 from the humvee's centre, where the muzzle is, and not at the
        // centre itself.
        Assert.InRange(Vector2.Distance(start, humvee.transform.position), 0.1f, 0.2f);
        Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(Angle_To(start), Angle_To(north_east.transform.position))), 0f, 22.5f);
        // The tolerance of 22.5 degrees is half of a 45 degree step in facing.
        Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(turret.GetFloat("Rotation"), Angle_To(north_east.transform.position))), 0f, 22.5f);
        Assert.True(turret.GetCurrentAnimatorStateInfo(0).IsName("Attack"));

        // Once it is dead, the turret turns to the other one, in the west.
        Assert.True(Run_Until(() => north_east == null, 600));
        // West is at 90 by Angle_To, so the turret has turned to the remaining enemy.
        Assert.True(Run_Until(() => Mathf.Abs(Mathf.DeltaAngle(turret.GetFloat("Rotation"), 90f)) < 22.5f, 120));
    }

    [Fact]
    public void A_Grenade_Is_Thrown_After_The_Throw_Time_And_Hits_Everyone_Near_It()
    {
        var near = Spawn(Unit_Prefabs.m_Soldier, WWA, 6f, 1f);
        var beside = Spawn(Unit_Prefabs.m_Soldier, WWA, 6f, 1.08f);
        near.GetComponent<Attack>().Set_Auto_Attack(false);
        beside.GetComponent<Attack>().Set_Auto_Attack(false);
        // Beside stands 0.08 above near, and the grenadier aims between them, so one blast can
        // reach both.
        var grenadier = Spawn(Unit_Prefabs.m_Grenadier, EAO, 6.5f, 1.04f);
        var attack = grenadier.GetComponent<Attack>();

        // The private next attack timer turning active marks the start of the attack, and the time
        // is read from that moment.
        Assert.True(Run_Until(() => ((SerializableTimerController.SerializableTimer)Inspector.Get(attack, "m_Timer_NextAttack")).Is_Active(), 120));
        float attack_started = Time.time;
        Assert.True(Run_Until(() => Bullets_In_Flight() > 0, 60));
        // Prepare time 0.1 s, then the 0.25 s throw.
        Assert.InRange(Time.time - attack_started, 0.33f, 0.4f);

        // Both soldiers lose health from the one grenade once it has landed.
        Assert.True(Run_Until(() => Bullets_In_Flight() == 0, 60));
        Assert.True(Health_Of(near).Get_Health() < 15f);
        Assert.True(Health_Of(beside).Get_Health() < 15f);
    }

    [Fact]
    public void A_Dog_Bites_Its_Target_In_Melee()
    {
        var soldier = Spawn(Unit_Prefabs.m_Soldier, WWA, 6f, 1f);
        soldier.GetComponent<Attack>().Set_Auto_Attack(false);
        // The dog starts 1.0 away and has to close in first; one bite of 25 against 15 health is
        // enough to kill.
        Spawn(Unit_Prefabs.m_Dog, EAO, 7f, 1f);

        // The dog runs up to the soldier; one bite does 25 against light armour.
        Assert.True(Run_Until(() => soldier == null, 600));
        // No bullets are in flight, so the kill came from the bite and not from a shot.
        Assert.Equal(0, Bullets_In_Flight());
    }

    [Fact]
    public void A_Move_Order_Goes_Around_The_Wall_And_Queued_Moves_Follow_In_Order()
    {
        var soldier = Spawn(Unit_Prefabs.m_Soldier, WWA, 1.1f, 3.5f);
        Frames(2);
        var movement = soldier.GetComponent<Movement>();
        var behind_wall = new Vector3(1.9f, 3.5f, 0f);
        var after = new Vector3(2.5f, 3f, 0f);
        movement.Move_To(behind_wall);
        // With queue set, the second point is added after the first instead of replacing it.
        movement.Move_To(after, queue: true);

        float lowest = float.MaxValue, highest = float.MinValue;
        bool reached_first = false;
        bool done = Run_Until(() =>
        {
            var p = soldier.transform.position;
            // The z is set to 0 so the containment check compares only x and y against the wall
            // bounds.
            Assert.False(Scenes.m_Wall.Contains(new Vector3(p.x, p.y, 0f)), "inside the wall at " + p);
            lowest = Mathf.Min(lowest, p.y);
            highest = Mathf.Max(highest, p.y);
            // The |= keeps the flag once the first point has been reached, even after the soldier
            // moves on.
            reached_first |= Vector2.Distance(p, behind_wall) < 0.06f;
            return reached_first && Vector2.Distance(p, after) < 0.06f;
        }, 3000);

        Assert.True(done);
        // Leaving the wall's y span shows the path went around the wall above or below, not
        // through it.
        Assert.True(lowest < Scenes.m_Wall.min.y || highest > Scenes.m_Wall.max.y);
    }
}
