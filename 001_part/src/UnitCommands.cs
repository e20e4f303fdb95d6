/*
 * Turns player orders on a set of selected Identity objects into unit actions: moving, boarding
 * and unloading transporters, converting, repairing, hacking, attacking, harvesting, delivering
 * and leaving through a super map exit. Most orders split the units into those able to carry out
 * the special action and those that cannot; the first group gets the action and an acknowledgement
 * sound, and the second group is sent by MoveUnits toward the target, usually without its own
 * sound. Control is checked with Is_User_Controlled on Movement, Attack or Transporter. Formations
 * go through the FormationManager that Awake finds under the enclosing SuperMap_Controller, so
 * that lookup must succeed before any order is given.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitCommands : MonoBehaviour
{
    protected FormationManager m_Formation_Manager;

    protected virtual void Awake()
    {
        // Requires a SuperMap_Controller among the parents with a FormationManager below it; a
        // failing lookup here breaks every order that touches formations.
        m_Formation_Manager = GetComponentInParent<SuperMap_Controller>().GetComponentInChildren<FormationManager>();
    }

    /// <summary>
    /// silent suppresses the move sound; callers pass true when they have already played an order
    /// sound for the same command.
    /// </summary>
    public virtual void MoveUnits(IEnumerable<Identity> identities, Vector3 target_position, bool queue, bool silent)
    {
        // Only user-controlled movers other than Chinooks take part, so other identities passed in
        // are ignored.
        List<Movement> moving_units = Get_Moving_Units(identities);

        Formation prior_formation = m_Formation_Manager.GetFormation(moving_units);
        System.Type type_formation = m_Formation_Manager.GetFormationType(moving_units);

        // With three filtered units and a formation type, a formation is built, reusing
        // prior_formation, and moved as a whole; a single unit, or no formation type, disbands the
        // units and moves each one on its own.
        if (type_formation != null && moving_units.Count > 1)
        {
            Formation formation = m_Formation_Manager.CreateFormation(moving_units, type_formation, prior_formation);
            formation.Move_To(target_position, queue);
        }
        else
        {
            m_Formation_Manager.DisbandUnits(moving_units);

            foreach (Movement movement_unit in moving_units)
            {
                movement_unit.Move_To(target_position, queue);
            }
        }

        if (!silent)
        {
            Sound_Logic.Play_Order_Move_Sound(moving_units);
        }
    }

    /// <summary>
    /// Units that can board head for the transporter; the other user-controlled movers walk to its
    /// position instead.
    /// </summary>
    public virtual void Board_Transporter(IEnumerable<Identity> identities, Transporter transporter)
    {
        // Units are loaded only into transporters the player controls.
        if (!transporter.Is_User_Controlled())
        {
            return;
        }

        HashSet<Identity> hash_identity = new HashSet<Identity>();
        HashSet<Movement> hash_movement = new HashSet<Movement>();

        foreach (Identity identity in identities)
        {
            if (identity.TryGetComponent<Movement>(out Movement movement) && movement.Is_User_Controlled())
            {
                if (transporter.Can_Board(identity))
                {
                    hash_movement.Add(movement);
                }
                else
                {
                    hash_identity.Add(identity);
                }
            }
        }

        // When no unit can board, the method returns before moving anyone, so the non-boarding
        // units get no order either.
        if (hash_movement.Count == 0)
        {
            return;
        }

        // Boarding units leave their formations first so each can move to the transporter on its
        // own.
        m_Formation_Manager.DisbandUnits(hash_movement);

        foreach (Movement movement in hash_movement)
        {
            movement.Move_To_Transporter(transporter);
        }

        // Not silent, so the move sound plays for the units walking to the transporter.
        MoveUnits(hash_identity, transporter.transform.position, false, false);
    }

    /// <summary>
    /// Only user-controlled transporters among the identities unload; other identities are ignored.
    /// </summary>
    public virtual void Unboard_Transporter(IEnumerable<Identity> identities)
    {
        foreach (Identity identity in identities)
        {
            if (identity.TryGetComponent<Transporter>(out Transporter transporter) && transporter.Is_User_Controlled())
            {
                transporter.Unboard_All(false);
            }
        }
    }

    /// <summary>
    /// Only user controlled units convert; the rest are put in hash_no without any control check,
    /// so MoveUnits filters them later.
    /// </summary>
    public virtual void ConvertTarget(IEnumerable<Identity> identities, Identity identity_target)
    {
        HashSet<Identity> hash_yes = new HashSet<Identity>();
        HashSet<Identity> hash_no = new HashSet<Identity>();

        foreach (Identity identity in identities)
        {
            // Conversion is looked up only after the Movement checks pass; a user-controlled
            // converter that cannot convert this target falls into hash_no.
            if (identity.TryGetComponent<Movement>(out Movement movement) && movement.Is_User_Controlled() &&
                identity.TryGetComponent<Conversion>(out Conversion conversion) && conversion.Can_Convert(identity_target))
            {
                hash_yes.Add(identity);
                conversion.Move_To_And_Convert(identity_target);
            }
            else
            {
                hash_no.Add(identity);
            }
        }

        // When no unit can convert, the whole order is dropped, including moves for the rest.
        if (hash_yes.Count == 0)
        {
            return;
        }

        Sound_Engineer.Play_Sound_Order_Convert(hash_yes);

        // Silent because the convert sound already acknowledged the order.
        MoveUnits(hash_no, identity_target.transform.position, false, true);
    }

    /// <summary>
    /// Units that are not user-controlled movers are skipped entirely; controlled units unable to
    /// repair the target walk to it.
    /// </summary>
    public virtual void RepairTarget(IEnumerable<Identity> identities, Identity identity_target)
    {
        HashSet<Identity> hash_yes = new HashSet<Identity>();
        HashSet<Identity> hash_no = new HashSet<Identity>();

        foreach (Identity identity in identities)
        {
            if (identity.TryGetComponent<Movement>(out Movement movement) && movement.Is_User_Controlled())
            {
                if (identity.TryGetComponent<Repair>(out Repair repair) && repair.Can_Repair(identity_target))
                {
                    hash_yes.Add(identity);
                    repair.Move_To_And_Repair(identity_target);
                }
                else
                {
                    hash_no.Add(identity);
                }
            }
        }

        // When no unit can repair, the rest receive no move order.
        if (hash_yes.Count == 0)
        {
            return;
        }

        Sound_Engineer.Play_Sound_Order_Repair(hash_yes);

        MoveUnits(hash_no, identity_target.transform.position, false, true);
    }

    /// <summary>
    /// Same split as RepairTarget, using Hacker: units that cannot hack move to the target, and
    /// nothing happens when none can hack.
    /// </summary>
    public virtual void Hack_Computer(IEnumerable<Identity> identities, Identity identity_target)
    {
        HashSet<Identity> hash_yes = new HashSet<Identity>();
        HashSet<Identity> hash_no = new HashSet<Identity>();

        foreach (Identity identity in identities)
        {
            if (identity.TryGetComponent<Movement>(out Movement movement) && movement.Is_User_Controlled())
            {
                if (identity.TryGetComponent<Hacker>(out Hacker hacker) && hacker.Can_Hack(identity_target))
                {
                    hash_yes.Add(identity);
                    hacker.Move_To_And_Hack(identity_target);
                }
                else
                {
                    hash_no.Add(identity);
                }
            }
        }

        if (hash_yes.Count == 0)
        {
            return;
        }

        Sound_Engineer.Play_Sound_Order_Hacking(hash_yes);

        MoveUnits(hash_no, identity_target.transform.position, false, true);
    }

    /// <summary>
    /// A unit passes when it either lacks Movement or is controlled, and likewise for Attack, so a
    /// unit with neither component still stops.
    /// </summary>
    public virtual void StopControllableUnits(IEnumerable<Identity> identities)
    {
        foreach (Identity identity in identities)
        {
            if (!identity.TryGetComponent<Movement>(out Movement movement) || movement.Is_User_Controlled())
            {
                if (!identity.TryGetComponent<Attack>(out Attack attack) || attack.Is_User_Controlled())
                {
                    // A formation stops where it stands, and its units take their grid points there.
                    if (movement != null && movement.m_Formation.Has())
                    {
                        // Moving the formation to its own position with no queue replaces its
                        // destination.
                        movement.m_Formation.Get().Move_To(movement.m_Formation.Get().transform.position, false);
                    }

                    // Broadcasting from the identity's parent reaches every component on that
                    // object and its children that defines On_Stop_Task.
                    identity.transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public virtual void DisbandUnits(IEnumerable<Identity> identities)
    {
        m_Formation_Manager.DisbandUnits(Get_Moving_Units(identities));
    }

    /// <summary>
    /// Units are disbanded first so each one disperses on its own instead of with its formation.
    /// </summary>
    public virtual void DisperseUnits(IEnumerable<Identity> identities) 
    {
        List<Movement> selected_units = Get_Moving_Units(identities);

        m_Formation_Manager.DisbandUnits(selected_units);

        foreach (Movement unit in selected_units)
        {
            unit.DisperseUnit();
        }
    }

    /// <summary>
    /// A unit able to bomb the target places a bomb instead of attacking; otherwise a controlled
    /// Attack that accepts the target attacks it.
    /// </summary>
    public virtual void Attack_Target(IEnumerable<Identity> identities, Identity identity_target, Vector2 target_position)
    {
        HashSet<Identity> hash_order_acknowledge = new HashSet<Identity>();
        HashSet<Identity> hash_order_acknowledge_bomb = new HashSet<Identity>();

        foreach (Identity identity in identities)
        {
            // Units without Movement, such as fixed defences, pass this check and rely on the
            // Attack control check below.
            if (!identity.TryGetComponent<Movement>(out Movement movement) || movement.Is_User_Controlled())
            {
                if (identity.TryGetComponent<Bomb_Placer>(out Bomb_Placer bomb_placer) && bomb_placer.Can_Bomb(identity_target))
                {
                    bomb_placer.Bomb(identity_target, target_position);

                    hash_order_acknowledge_bomb.Add(identity);
                }
                else if (identity.TryGetComponent<Attack>(out Attack attack))
                {
                    if (attack.Is_User_Controlled() && attack.Is_Viable_Target(identity_target))
                    {
                        // Stops the unit's current tasks before the new attack so they do not run
                        // in parallel with it.
                        attack.transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
                        attack.Attack_Unit(identity_target);

                        hash_order_acknowledge.Add(identity);
                    }
                }
            }
        }

        // If any unit placed a bomb, only the bomb sound plays and attackers in the same order are
        // not acknowledged by sound.
        if (hash_order_acknowledge_bomb.Count > 0)
        {
            Sound_Bomb_Placer.Play_Sound_Order_Bomb(hash_order_acknowledge_bomb);
        }
        else
        {
            Sound_Logic.Play_Order_Attack_Sound(hash_order_acknowledge);
        }
    }

    /// <summary>
    /// Only the Attack component's control is checked here; Movement is not consulted.
    /// </summary>
    public virtual void Attack_Position(IEnumerable<Identity> identities, Vector2 target_position)
    {
        HashSet<Identity> hash_order_acknowledge = new HashSet<Identity>();

        foreach (Identity identity in identities)
        {
            if (identity.TryGetComponent<Attack>(out Attack attack) && attack.Is_User_Controlled())
            {
                attack.transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
                attack.Attack_Position(target_position);

                hash_order_acknowledge.Add(identity);
            }
        }

        Sound_Logic.Play_Order_Attack_Sound(hash_order_acknowledge);
    }

    /// <summary>
    /// Harvesters stop their current task and go to the resource; other user-controlled movers walk
    /// to the resource position.
    /// </summary>
    public virtual void Harvest_Resource(IEnumerable<Identity> identities, Resource_Logic resource_logic)
    {
        HashSet<Identity> hash_move_to_harvester = new HashSet<Identity>();
        HashSet<Identity> hash_move_normally = new HashSet<Identity>();

        foreach (Identity identity in identities)
        {
            if (identity.TryGetComponent<Movement>(out Movement movement) && movement.Is_User_Controlled())
            {
                if (identity.TryGetComponent<Harvester_Logic>(out Harvester_Logic harvester_logic))
                {
                    harvester_logic.transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
                    harvester_logic.Move_To_Resource(resource_logic);

                    hash_move_to_harvester.Add(identity);
                    continue;
                }

                hash_move_normally.Add(identity);
            }
        }

        Sound_Harvester.Play_Sound_Order_Harvest(hash_move_to_harvester);

        // With two harvesters and one tank, the tank walks to the resource silently because the
        // harvest sound already played; with no harvesters, the move sound plays.
        MoveUnits(hash_move_normally, resource_logic.transform.position, false, hash_move_to_harvester.Count > 0);
    }

    //return value: delivery order successful
    public virtual bool Deliver_Resource(IEnumerable<Identity> identities, Refinery_Logic refinery)
    {
        HashSet<Identity> hash_units_moving = new HashSet<Identity>();
        HashSet<Identity> hash_units_not_moving = new HashSet<Identity>();

        foreach (Identity identity in identities)
        {
            if (identity.TryGetComponent<Movement>(out Movement movement) && movement.Is_User_Controlled())
            {
                if (identity.TryGetComponent<Harvester_Logic>(out Harvester_Logic harvester_logic))
                {
                    harvester_logic.transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);

                    if (harvester_logic.Can_Deliver(refinery))
                    {
                        harvester_logic.Move_To_Refinery(refinery);
                    }
                    else
                    {
                        harvester_logic.Move_To_Next_Resource();
                    }

                    hash_units_moving.Add(identity);
                    continue;
                }

                hash_units_not_moving.Add(identity);
            }
        }

        // Returns true when at least one harvester got an order; only then are the other units
        // sent toward the refinery, silently.
        if (hash_units_moving.Count > 0)
        {
            Sound_Harvester.Play_Sound_Order_Deliver(hash_units_moving);

            MoveUnits(hash_units_not_moving, refinery.gameObject.transform.position, false, true);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Only user-controlled movers that have a Patrol_Point_Processor are sent; the others are
    /// ignored.
    /// </summary>
    public virtual void Move_To_SuperMap_Exit(IEnumerable<Identity> identities, Patrol_Point_SuperMap_Exit patrol_point_supermap_exit)
    {
        List<Movement> moving_units = new List<Movement>();

        foreach (Identity identity in identities)
        {
            if (identity.TryGetComponent<Movement>(out Movement movement) && movement.Is_User_Controlled())
            {
                if (identity.TryGetComponent<Patrol_Point_Processor>(out Patrol_Point_Processor patrol_point_processor))
                {
                    moving_units.Add(movement);

                    // The patrol point must be set before Process_Patrol_Point is called, which
                    // acts on it.
                    patrol_point_processor.Set_Patrol_Point(patrol_point_supermap_exit.Get_Patrol_Point_Move_Entrance());
                    patrol_point_processor.Process_Patrol_Point();
                }
            }
        }

        Sound_Logic.Play_Order_Move_Sound(moving_units);
    }

    /// <summary>
    /// Keeps input order; duplicate identities in the input would appear twice, while HashSet
    /// inputs contain none. Chinooks are excluded, so MoveUnits never moves or groups them.
    /// </summary>
    public static List<Movement> Get_Moving_Units(IEnumerable<Identity> identities)
    {
        List<Movement> moving_units = new List<Movement>();

        foreach (Identity identity in identities)
        {
            if (identity.TryGetComponent<Movement>(out Movement movement) 
                && movement.Is_User_Controlled()
                && identity.GetComponent<Chinook_Logic>() == null)
            {
                moving_units.Add(movement);
            }
        }

        return moving_units;
    }
}
