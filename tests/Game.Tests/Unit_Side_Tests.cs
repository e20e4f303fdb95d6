/*
 * Checks how units come to fight for a side and stop doing so in a running level. Each test spawns
 * units for EAO or WWA at fixed map points, lets frames pass, and checks owner, controller, render
 * and detector layers, targets, selection or formation state. Run_Until gets a condition and a
 * limit and its result is asserted true, so a test fails if the behaviour never happens within the
 * limit. Set_Auto_Attack(false) keeps one unit passive, so any targeting or damage comes from the
 * behaviour under test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Unit_Side_Tests : Level_Test
{
    [Fact]
    public void A_Mind_Controlled_Unit_Fights_For_The_Controller_Until_Released()
    {
        var noyi = Spawn(Unit_Prefabs.m_Noyi, EAO, 5.8f, 1f);
        var soldier = Spawn(Unit_Prefabs.m_Soldier, WWA, 6.5f, 1f);
        var comrade = Spawn(Unit_Prefabs.m_Soldier, WWA, 7.6f, 1f);
        var ownership = soldier.GetComponent<Ownership>();

        // Control and ownership are kept apart: the controller becomes the Noyi's side while
        // Get_Owner still reports WWA.
        Assert.True(Run_Until(() => ownership.Get_Controller() == EAO, 120));
        Assert.Equal(WWA, ownership.Get_Owner());
        // The controlled soldier turns on its own former comrade, 1.1 away, and its sprite layer
        // follows the controller rather than the owner.
        Assert.True(Run_Until(() => Target_Of(soldier) == comrade, 120));
        Assert.Equal(LayerMask.NameToLayer(LayerNames.m_Entities_EAO), soldier.Get_Sprite_Logic().gameObject.layer);

        // Killing the Noyi ends the control, and two frames are enough for the controller and the
        // sprite layer to return to WWA.
        Health_Of(noyi).Set_Health(0f);
        Frames(2);
        Assert.Equal(WWA, ownership.Get_Controller());
        Assert.Equal(LayerMask.NameToLayer(LayerNames.m_Entities_WWA), soldier.Get_Sprite_Logic().gameObject.layer);
    }

    [Fact]
    public void An_Enemy_In_The_Fire_Zone_Of_A_Busy_Unit_Is_Attacked_At_Once()
    {
        var walker = Spawn(Unit_Prefabs.m_Soldier, EAO, 5.6f, 1f);
        Frames(2);
        // The move order from 5.6 to 7.8 keeps the walker busy, and the two frames let it start
        // before the intruder appears near its path.
        walker.GetComponent<Movement>().Move_To(new Vector3(7.8f, 1f, 0f));
        Frames(2);
        var intruder = Spawn(Unit_Prefabs.m_Soldier, WWA, 6.3f, 1.5f);
        // The intruder never fires, so the walker can only pick it by noticing it, not as a reply
        // to being shot.
        intruder.GetComponent<Attack>().Set_Auto_Attack(false);

        Assert.True(Run_Until(() => Target_Of(walker) == intruder, 120));
    }

    [Fact]
    public void Allies_Near_A_Death_Or_An_Alert_Join_In()
    {
        var victim = Spawn(Unit_Prefabs.m_Soldier, EAO, 6.0f, 1f);
        var witness = Spawn(Unit_Prefabs.m_Soldier, EAO, 6.4f, 1f);
        var sniper = Spawn(Unit_Prefabs.m_Soldier, WWA, 7.9f, 2.4f);
        sniper.GetComponent<Attack>().Set_Auto_Attack(false);
        Frames(2);
        // After two frames the witness still has no target, which shows the sniper at (7.9, 2.4)
        // is outside its sight.
        Assert.Null(Target_Of(witness));

        // Killed from beyond the witness's sight, the victim's death still points at the killer.
        Health_Of(victim).Set_Health(0f, sniper);
        Assert.True(Run_Until(() => Target_Of(witness) == sniper, 60));

        // An ally that sees an enemy alerts those near it that do not.
        var lookout = Spawn(Unit_Prefabs.m_Soldier, EAO, 6.0f, 4.6f);
        // The sleeper is 2.0 from the enemy and the lookout 1.4, so the sleeper is the one that
        // has to be told.
        var sleeper = Spawn(Unit_Prefabs.m_Soldier, EAO, 5.4f, 4.6f);
        var enemy = Spawn(Unit_Prefabs.m_Soldier, WWA, 7.4f, 4.6f);
        enemy.GetComponent<Attack>().Set_Auto_Attack(false);
        Assert.True(Run_Until(() => Target_Of(sleeper) == enemy, 180));
    }

    [Fact]
    public void A_Driving_Humvee_Runs_Over_Enemy_Infantry()
    {
        var humvee = Spawn(Unit_Prefabs.m_Humvee, WWA, 5.6f, 1f);
        humvee.GetComponent<Attack>().Set_Auto_Attack(false);
        var soldier = Spawn(Unit_Prefabs.m_Soldier, EAO, 6.5f, 1f);
        soldier.GetComponent<Attack>().Set_Auto_Attack(false);
        Frames(2);
        // The soldier stands at x 6.5 on the straight drive from 5.6 to 7.5, and neither side
        // fires, so only driving over it can kill it.
        humvee.GetComponent<Movement>().Move_To(new Vector3(7.5f, 1f, 0f));

        // Unity's overloaded == makes a destroyed object equal null, which is what this condition
        // waits for.
        Assert.True(Run_Until(() => soldier == null, 600));
        // The EAO death counts under m_Units_Killed, as it does for the humvee killed in
        // Unit_Tests.
        Assert.Equal(1, Statistics_Tracker.Get().Get_Data().m_Units_Killed);
    }

    [Fact]
    public void A_Change_Of_Owner_Moves_The_Unit_To_The_New_Side()
    {
        var soldier = Spawn(Unit_Prefabs.m_Soldier, WWA, 6f, 1f);
        var enemy = Spawn(Unit_Prefabs.m_Soldier, EAO, 6.8f, 1f);
        Frames(2);
        var selection = Map_Controller.Get_UnitSelection();
        selection.Append_Or_Replace_Selection(new[] { soldier });
        Assert.True(selection.Is_Selected(soldier));

        // A new owner drops the soldier from the selection at once, with no frame in between.
        soldier.GetComponent<Ownership>().Change_Owner(EAO);

        Assert.False(selection.Is_Selected(soldier));
        Assert.Equal(LayerMask.NameToLayer(LayerNames.m_Entities_EAO), soldier.Get_Sprite_Logic().gameObject.layer);
        // The detector moves to the layer that looks for WWA and neutral units, matching the new
        // side.
        Assert.Equal(LayerMask.NameToLayer(LayerNames.m_Detector_WWA_Neutral), soldier.GetComponentInChildren<Enemy_Detector>().gameObject.layer);
        // With both soldiers now on EAO, sixty frames pass and neither picks the other.
        Frames(60);
        Assert.Null(Target_Of(soldier));
        Assert.Null(Target_Of(enemy));
    }

    [Fact]
    public void A_Formation_Moves_Its_Units_Together_And_Disbanding_Frees_Them()
    {
        var units = new[] { 5.6f, 5.9f, 6.2f }.Select(x => Spawn(Unit_Prefabs.m_Soldier, WWA, x, 1f).GetComponent<Movement>()).ToList();
        Frames(2);
        var manager = Map_Controller.GetComponentInChildren<FormationManager>();
        Assert.Null(manager.GetFormationType(units));

        // Before this call GetFormationType returned null for the same three units.
        var formation = manager.CreateFormation(units, typeof(Formation_Box), null);
        Assert.Same(formation, manager.GetFormation(units));
        Assert.Equal(typeof(Formation_Box), manager.GetFormationType(units));
        var target = new Vector3(7f, 2f, 0f);
        formation.Move_To(target, false);

        // Each unit must stand within 0.1 of its own grid point and the formation within 0.1 of
        // the target, with a wide limit of 1800 for the walk.
        Assert.True(Run_Until(() => units.All(u => Vector2.Distance(u.transform.position, u.m_Formation.Get().GetGridPoint(u).position) < 0.1f)
                                    && Vector2.Distance(formation.transform.position, target) < 0.1f, 1800));
        // Three distinct grid positions means no two units share a slot.
        Assert.Equal(3, units.Select(u => formation.GetGridPoint(u).position).Distinct().Count());

        manager.DisbandUnits(units);
        Frames(1);
        // The formation object is gone one frame after disbanding; == null uses Unity's check for
        // destroyed objects.
        Assert.True(formation == null);
        Assert.All(units, u => Assert.False(u.m_Formation.Has()));
    }
}
