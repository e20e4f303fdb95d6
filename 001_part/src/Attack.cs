/*
 * Base component that picks a target entity or a map position, moves and aims the unit toward it,
 * and paces attacks with three timers. Each FixedUpdate drops a target that is no longer viable
 * and, when idle and allowed to auto-attack, takes a new one from the sibling Enemy_Detector. Once
 * the target overlaps the fire-zone Rigidbody2D, the next-attack and prepare timers start. Results
 * reach other components through BroadcastMessage on the parent: On_Attack_Start, On_Attacking,
 * On_Attack_Perform (handled by subclasses such as Attack_Melee) and On_Attack_Stop. Broadcast
 * On_Stop_Task messages come back to this component and clear the target. A Health death
 * subscription on the current target lets On_Death_Remote react when it dies, and the static
 * Damage_Targets applies damage to touched units for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;
using SuperTiled2Unity;

public abstract class Attack : JsonSerializedMonoBehaviour, Health.IDeathSubscriber
{
    [Tooltip("Whether the user is allowed to initiate attacks.\n" +
        "        If it is false, then the unit can still auto-attack, or trigger scripts can do so.\n" +
        "        It can be set to false for individual units placed on maps (for example the Destroyer in WWA 1.1).")]
    [SerializeField, ReadOnly] protected bool m_User_Controlled_Attack = true;
    [Tooltip("If true, the unit can attack a given position, not only a given identity / enemy target.")]
    [SerializeField] protected bool m_Can_Attack_Position = true;
    [Tooltip("If true, the unit will attack enemies in sight automatically when idle.")]
    [SerializeField] protected bool m_Auto_Attack = true;
    /// <summary>
    /// Not serialized here; subclasses set it (Init_Attack_Melee, or infinity for mind control),
    /// and it is the duration of m_Timer_NextAttack, so it is the number of seconds between attack
    /// starts.
    /// </summary>
    protected float m_Attack_Rate;
    [Tooltip("Targets have to be farther away than the unit (not the muzzle position) to be in attack range.")]
    [SerializeField] protected float m_Attack_Minimum_Range;
    /// <summary>
    /// Filled once in Awake so range checks can compare sqrMagnitude without a square root;
    /// assigning m_Attack_Minimum_Range later does not refresh it.
    /// </summary>
    protected float m_Attack_Minimum_Range_Squared;
    [Tooltip("How many seconds pass before an attack may start.\n" +
        "        This should be lower than the attack repeat rate.")]
    [SerializeField] protected float m_Prepare_Time = 0.1f;
    [Tooltip("How many seconds the unit needs to stop the attack.\n" +
        "        This should be lower than the attack repeat rate.")]
    [SerializeField] protected float m_Stopping_Time = 0.1f;
    [Tooltip("These unit types can't be attacked using this Attack component by this unit.\n" +
        "        The bullets will not damage these units with positional attack either.")]
    [SerializeField] protected List<Identity.EntityType> m_Disabled_Attack_Types = new List<Identity.EntityType>
    {
        Identity.EntityType.Bridge, Identity.EntityType.SuperMap_Exit,
        Identity.EntityType.BarricadesHeavy, Identity.EntityType.BarricadesSandBags,
        Identity.EntityType.BarricadesWheels, Identity.EntityType.BarricadesWiredFence,
        Identity.EntityType.BarricadesWoodFence
    };
    [Tooltip("Unit types that don't appear in the list have the lowest priority.\n" +
        "        Unit types that appear last in the list have the highest priority.")]
    [SerializeField] protected List<Identity.EntityType> m_Target_Preferences;
    [Tooltip("Entity types that can be attacked, but will not be automatically attacked when in vision range of WWA entities.")]
    [SerializeField] protected List<Identity.EntityType> m_Target_No_Auto_Attack_WWA;
    [Tooltip("Entity types that can be attacked, but will not be automatically attacked when in vision range of EAO entities.")]
    [SerializeField] protected List<Identity.EntityType> m_Target_No_Auto_Attack_EAO;
    [Tooltip("When playing WWA, show the attack cursor for all EAO units and\n" +
        "        for the neutral worms and these neutral entities.")]
    [SerializeField] protected List<Identity.EntityType> m_Neutral_Attack_Cursor = new List<Identity.EntityType>
    {
        Identity.EntityType.Barrel, Identity.EntityType.Worm,
        Identity.EntityType.GasTank
    };

    [Tooltip("The enemy unit to be attacked, or null.")]
    [SerializeField, ReadOnly] protected Serialized_Identity_Reference m_Attack_Target;
    [Tooltip("The location to be attacked, or positiveInfinity.")]
    [SerializeField, ReadOnly] protected Vector3 m_Attack_Position = Vector3.positiveInfinity;
    [Tooltip("This is true if the unit has been in attack range the last frame.")]
    [SerializeField, ReadOnly] protected bool m_Target_In_Range;
    [Tooltip("If this is true, the unit will move towards the target until in attack range.")]
    [SerializeField] protected bool m_Control_Movement = true;
    [Tooltip("If this is true, the unit will rotate towards the target (aim).")]
    [SerializeField] protected bool m_Control_Rotation = true;

    [Tooltip("This timer is active during the preparation time just before an attack can be executed.")]
    [SerializeField, ReadOnly] protected SerializableTimerController.SerializableTimer m_Timer_PerformAttack;
    [Tooltip("This timer is active when the unit is stopping an attack. During this time the unit can't seek a new target.")]
    [SerializeField, ReadOnly] protected SerializableTimerController.SerializableTimer m_Timer_StopAttack;
    [Tooltip("This timer is active when an attack preparation has been started until the attack repeat time finished.")]
    [SerializeField, ReadOnly] protected SerializableTimerController.SerializableTimer m_Timer_NextAttack;

    /// <summary>
    /// Fire zone found by Get_Rigidbody2D; attack range means overlap with this body, and its layer
    /// follows the current controller.
    /// </summary>
    protected Rigidbody2D m_Fire_Zone_Rigidbody2D;
    protected Corpse_Detector m_Corpse_Detector;
    protected Identity m_Identity;
    protected Base_Roaming m_Roaming;
    protected Ownership m_Ownership;
    protected Patrol_Point_Processor m_Patrol_Point_Processor;
    protected Movement m_Movement;
    protected Enemy_Detector m_Enemy_Detector;
    protected Muzzle_Position m_Muzzle_Position;

    /// <summary>
    /// Built from the WWA or EAO list for the current owner; Auto_Attack looks types up here, so it
    /// is rebuilt on start, after loading and on ownership change.
    /// </summary>
    protected HashSet<Identity.EntityType> m_Target_No_Auto_Attack;
    /// <summary>
    /// Shared by every instance; NoFilter makes OverlapCollider report all colliders touching the
    /// fire zone, whatever their layer or trigger setting.
    /// </summary>
    protected static readonly ContactFilter2D m_ContactFilter2D = default(ContactFilter2D).NoFilter();

    protected virtual void Awake()
    {
        m_Identity = GetComponent<Identity>();
        m_Ownership = GetComponent<Ownership>();
        m_Patrol_Point_Processor = GetComponent<Patrol_Point_Processor>();
        m_Roaming = GetComponent<Base_Roaming>();
        m_Corpse_Detector = GetComponent<Corpse_Detector>();
        // Without movement control m_Movement stays null, so Can_Move is false and
        // Can_Switch_Target treats the unit as always idle.
        m_Movement = m_Control_Movement ? GetComponent<Movement>() : default(Movement);
        // Detector and muzzle are searched among the parent's children, so this component is
        // expected to sit on a child of the unit's root object.
        m_Enemy_Detector = transform.parent.GetComponentInChildren<Enemy_Detector>();
        m_Muzzle_Position = transform.parent.GetComponentInChildren<Muzzle_Position>();

        m_Fire_Zone_Rigidbody2D = Get_Rigidbody2D();
        m_Attack_Minimum_Range_Squared = m_Attack_Minimum_Range * m_Attack_Minimum_Range;
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();
        Recompute_Target_No_Auto_Attack();
    }

    public override void OnDeserialized()
    {
        base.OnDeserialized();
        Recompute_Target_No_Auto_Attack();
    }

    protected virtual void Recompute_Target_No_Auto_Attack()
    {
        // A West_World_Alliance owner uses the WWA list; every other faction, neutral included,
        // uses the EAO list.
        m_Target_No_Auto_Attack = new HashSet<Identity.EntityType>(m_Ownership.Get_Owner() ==
            Ownership.Faction.West_World_Alliance ? m_Target_No_Auto_Attack_WWA
            : m_Target_No_Auto_Attack_EAO);
    }

    protected virtual void On_Ownership_Change()
    {
        Recompute_Target_No_Auto_Attack();
        Recompute_Layer();
    }

    protected virtual void On_Start_Mind_Controlled()
    {
        Recompute_Layer();
    }

    protected virtual void On_Stop_Mind_Controlled()
    {
        Recompute_Layer();
    }

    /// <summary>
    /// Puts the fire zone on the detector layer of the current controller, which changes with
    /// ownership and with mind control, hence the three callers above.
    /// </summary>
    protected virtual void Recompute_Layer()
    {
        if (m_Fire_Zone_Rigidbody2D != null)
        {
            m_Fire_Zone_Rigidbody2D.gameObject.layer = Get_Detector_Layer();
        }
    }

    public virtual int Get_Detector_Layer()
    {
        return LayerNames.Get_Detector_Layer(m_Ownership.Get_Controller());
    }

    protected override void Init_Timers()
    {
        base.Init_Timers();
        // Perform_Attack is registered as the prepare timer's callback and Attack_Stopped as the
        // stop timer's; the next-attack timer has no callback and only gates Can_Attack.
        m_Timer_PerformAttack.Init_Timer(Perform_Attack);
        m_Timer_StopAttack.Init_Timer(Attack_Stopped);
        m_Timer_NextAttack.Init_Timer();
    }

    protected override void Stop_Timers_Lifetime()
    {
        base.Stop_Timers_Lifetime();
        m_Timer_PerformAttack.Stop_Timer();
        m_Timer_StopAttack.Stop_Timer();
        m_Timer_NextAttack.Stop_Timer();
    }

    public virtual bool Is_User_Controlled() { return m_User_Controlled_Attack; }
    public virtual bool Can_Attack_Position() { return m_Can_Attack_Position; }

    public virtual void Attack_Unit(Identity identity)
    {
        // Unsubscribe reads the old target, so it must run before Set replaces it; resetting the
        // position to positiveInfinity ends any positional attack.
        Unsubscribe();
        m_Attack_Target.Set(identity);
        m_Attack_Position = Vector3.positiveInfinity;
        m_Target_In_Range = Is_Current_Target_In_Attack_Range();
        Subscribe(identity);

        if (Can_Move())
        {
            m_Movement.Move_To_Target(identity.transform);
            // Already in range: speed is zeroed so the unit stands and fires instead of closing
            // in.
            if (m_Target_In_Range)
            {
                m_Movement.Set_Speed(0.0f);
            }
        }
    }

    public virtual void Attack_Position(Vector3 target_position)
    {
        // Ignored for units that cannot attack positions; a position has no Health, so no death
        // subscription is made.
        if (!m_Can_Attack_Position) { return; }
        Unsubscribe();
        m_Attack_Target.Clear();
        m_Attack_Position = target_position;
        m_Target_In_Range = Is_Current_Target_In_Attack_Range();

        if (Can_Move())
        {
            m_Movement.Move_To(target_position, false);
            if (m_Target_In_Range)
            {
                m_Movement.Set_Speed(0.0f);
            }
        }
    }

    public virtual void Remember_Attack_Target()
    {
        if (m_Attack_Target.Has())
        {
            m_Enemy_Detector.Remember_Attack_Target(m_Attack_Target.Get());
        }
    }

    protected virtual void Subscribe(Identity attack_target)
    {
        // Targets without a Health component get no death subscription.
        if (attack_target.TryGetComponent(out Health health))
        {
            health.Subscribe_OnDeath(transform);
        }
    }

    protected virtual void Unsubscribe()
    {
        Identity attack_target = m_Attack_Target.Get();
        // Nothing to undo when no unit is targeted, as after Attack_Position or On_Stop_Task.
        if (attack_target == null) { return; }

        if (attack_target.TryGetComponent(out Health health))
        {
            health.Unsubscribe_OnDeath(transform);
        }
    }

    public virtual void Set_Auto_Attack(bool auto_attack)
    {
        m_Auto_Attack = auto_attack;
    }

    /// <summary>
    /// Received through BroadcastMessage("On_Stop_Task"), including the broadcasts sent by this
    /// class itself; the stop timer starts only if an attack was active, then the target, range
    /// flag and position sentinel are reset.
    /// </summary>
    protected virtual void On_Stop_Task()
    {
        if (Has_Attack_Target()) { Stop_Attack(); }
        Unsubscribe();
        m_Attack_Target.Clear();
        m_Target_In_Range = false;
        m_Attack_Position = Vector3.positiveInfinity;
    }

    protected virtual void On_Start_Landing()
    {
        // A disabled component receives no FixedUpdate, and Perform_Attack also returns early, so
        // no attack can fire while landing.
        enabled = false;
    }

    protected virtual void On_Stop_Landing()
    {
        enabled = true;
    }

    protected virtual Rigidbody2D Get_Rigidbody2D()
    {
        // Only direct children are scanned; the first one with a Rigidbody2D and no Enemy_Detector
        // wins, so the detector's own body is never taken as fire zone. Null is returned if none
        // match.
        foreach (Transform child in transform)
        {
            if (child.TryGetComponent(out Rigidbody2D rb) && child.GetComponent<Enemy_Detector>() == null)
            {
                return rb;
            }
        }
        return default;
    }

    protected virtual void Stop_Attack()
    {
        // Not restarting a running timer keeps repeated stop requests from lengthening the
        // stopping time.
        if (!m_Timer_StopAttack.Is_Active())
        {
            m_Timer_StopAttack.Start_Timer(m_Stopping_Time);
        }
    }

    public virtual bool Is_Stopping_Attack()
    {
        return m_Timer_StopAttack.Is_Active();
    }

    protected virtual void Attack_Stopped()
    {
        if (transform.parent != null)
        {
            transform.parent.BroadcastMessage("On_Attack_Stop", SendMessageOptions.DontRequireReceiver);
        }
    }

    protected virtual bool Can_Move()
    {
        return m_Control_Movement && m_Movement != null;
    }

    protected virtual bool Can_Switch_Target()
    {
        // Auto-attack off or a forced patrol action blocks switching; a missing Movement, a
        // finished path or stop-if-visible mode counts as idle; moving to a corpse, roaming or
        // regular patrolling also allows it. Any other movement, such as a user move order, blocks
        // switching.
        if (!m_Auto_Attack) { return false; }
        if (m_Patrol_Point_Processor != null && m_Patrol_Point_Processor.Is_Processing_Forced_Action()) { return false; }
        if (m_Movement == null || m_Movement.reachedEndOfPath() || m_Movement.Get_Stop_If_Target_Visible()) { return true; }
        if (m_Corpse_Detector != null && m_Corpse_Detector.Is_Moving_To_Corpse()) { return true; }
        if (m_Roaming != null && m_Roaming.Is_Roaming()) { return true; }
        return m_Patrol_Point_Processor != null && m_Patrol_Point_Processor.Is_Processing();
    }

    protected virtual bool Can_Attack()
    {
        // Attack_Mind_Control stops this timer itself; elsewhere it runs for m_Attack_Rate seconds
        // after each attack start.
        return !m_Timer_NextAttack.Is_Active();
    }

    public virtual bool Is_Viable_Target(Identity identity)
    {
        // Adds a vulnerable Health to the checks of Can_Be_Viable_Target; FixedUpdate drops
        // targets that fail it.
        return Can_Be_Viable_Target(identity) && identity.TryGetComponent(out Health health)
            && health.Is_Vulnerable();
    }

    public virtual bool Can_Be_Viable_Target(Identity identity)
    {
        // Rejects null, inactive objects, itself, targets on another SuperMap, types
        // Can_Attack_Type refuses and targets without Ownership.
        return identity != null && identity.gameObject.activeInHierarchy && identity != m_Identity
            && identity.Get_SuperMap() == m_Identity.Get_SuperMap() && Can_Attack_Type(identity)
            && identity.TryGetComponent(out Ownership ownership) && Can_Attack_Owner(ownership);
    }

    protected virtual bool Can_Attack_Owner(Ownership ownership)
    {
        // A different controller is attackable; a neutral-controlled target is attackable even by
        // a unit with the same controller.
        return ownership.Get_Controller() != m_Ownership.Get_Controller() || ownership.Is_Controlled_By_Neutral();
    }

    public virtual bool Use_Attack_Cursor(Identity identity)
    {
        // Opponent-controlled units always show the cursor; neutral-controlled ones only for types
        // listed in m_Neutral_Attack_Cursor.
        return identity.TryGetComponent(out Ownership ownership)
            && (ownership.Is_Controlled_By_Opponent() || (ownership.Is_Controlled_By_Neutral()
            && m_Neutral_Attack_Cursor.Contains(identity.Get_Unit_Type())));
    }

    public virtual bool Has_Attack_Target()
    {
        return m_Attack_Target.Has() || Attacks_Position();
    }

    public virtual bool Has_Attack_Target_In_Range()
    {
        return m_Attack_Target.Has() && m_Target_In_Range;
    }

    public virtual bool Attacks_Position()
    {
        // Only x is tested against the positiveInfinity sentinel; a real position has a finite x.
        return m_Attack_Position.x != Mathf.Infinity;
    }

    protected virtual bool Is_In_Minimum_Attack_Range(Vector3 position)
    {
        // A minimum range of zero means no inner limit. With a minimum of 2 the squared limit is
        // 4, so a target 1.5 away gives 2.25, which is not greater than 4, and it is out of range.
        if (m_Attack_Minimum_Range != 0.0f)
        {
            return (transform.position - position).sqrMagnitude > m_Attack_Minimum_Range_Squared;
        }
        return true;
    }

    protected virtual bool Is_In_Attack_Range(Identity target)
    {
        if (!Is_In_Minimum_Attack_Range(target.transform.position))
        {
            return false;
        }
        // Unit targets count as in range when their sprite collider touches the fire-zone body,
        // even if their centre is outside it.
        return m_Fire_Zone_Rigidbody2D.IsTouching(target.Get_Sprite_Logic().Get_Collider());
    }

    protected virtual bool Is_In_Attack_Range(Vector3 position)
    {
        return Is_In_Minimum_Attack_Range(position) && m_Fire_Zone_Rigidbody2D.OverlapPoint(position);
    }

    protected virtual bool Is_Current_Target_In_Attack_Range()
    {
        return (m_Attack_Target.Has() && Is_In_Attack_Range(m_Attack_Target.Get()))
            || (Attacks_Position() && Is_In_Attack_Range(m_Attack_Position));
    }

    public virtual int Get_Target_Priority(Identity identity)
    {
        // IndexOf gives -1 for unlisted types, so with a list of Tank then Soldier, Soldier scores
        // 1, Tank 0 and every other type -1.
        return m_Target_Preferences.IndexOf(identity.Get_Unit_Type());
    }

    public virtual bool Can_Attack_Type(Identity identity)
    {
        return !m_Disabled_Attack_Types.Contains(identity.Get_Unit_Type())
            && m_Enemy_Detector.Is_Entity_Visible(identity)
            && identity.GetComponent<Health>() != null;
    }

    public virtual bool Auto_Attack(Identity.EntityType entityType)
    {
        // This overload checks only the type; the Identity overload below also rejects null and
        // non-viable targets.
        return !m_Target_No_Auto_Attack.Contains(entityType);
    }

    public virtual bool Auto_Attack(Identity identity)
    {
        return identity != null && !m_Target_No_Auto_Attack.Contains(identity.Get_Unit_Type())
            && Is_Viable_Target(identity);
    }

    protected virtual void OnDrawGizmos()
    {
        if (m_Attack_Minimum_Range > 0.0f)
        {
            Gizmos.DrawWireSphere(transform.position, m_Attack_Minimum_Range);
        }
    }

    protected override void On_Death(bool silent)
    {
        base.On_Death(silent);
        Unsubscribe();
    }

    public virtual void On_Death_Remote(Identity identity, Identity attacker, bool silent)
    {
        // Only the death of the current target matters here.
        if (identity != m_Attack_Target.Get()) { return; }
        Stop_Attack();

        if (transform.parent != null)
        {
            Move_To_Lost_Target(identity);
        }
    }

    protected virtual void FixedUpdate()
    {
        // Nothing runs while state is being restored, or during the stopping time, so no new
        // target is sought then.
        if (m_IsDeserializing) { return; }
        if (m_Timer_StopAttack.Is_Active()) { return; }

        // Move_To_Lost_Target broadcasts On_Stop_Task, which clears this target, and then walks
        // toward its last position.
        if (m_Attack_Target.Has() && !Is_Viable_Target(m_Attack_Target.Get()))
        {
            Move_To_Lost_Target(m_Attack_Target.Get());
            return;
        }

        if (!Has_Attack_Target())
        {
            // Without movement a unit only takes a target already in its fire zone, since it could
            // never reach one further away.
            if (Can_Switch_Target() && m_Enemy_Detector.Try_Get_Target(this, out Identity target)
                && (Can_Move() || Is_In_Attack_Range(target)))
            {
                Attack_Unit(target);
            }
            else { return; }
        }

        if (Is_Current_Target_In_Attack_Range())
        {
            m_Target_In_Range = true;
            Attacking();
            // Attacking runs every in-range frame, but a new attack starts only when the
            // next-attack gap has passed and no preparation is pending; the next-attack timer
            // starts with the prepare timer, so preparation falls inside the repeat gap.
            if (Can_Attack() && !m_Timer_PerformAttack.Is_Active())
            {
                m_Timer_NextAttack.Start_Timer(m_Attack_Rate);
                m_Timer_PerformAttack.Start_Timer(m_Prepare_Time);
                transform.parent.BroadcastMessage("On_Attack_Start", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (m_Target_In_Range)
        {
            // Range was lost: a mobile unit stops attacking and resumes full speed to chase, while
            // a stationary one gives up the task.
            m_Target_In_Range = false;
            if (Can_Move())
            {
                Stop_Attack();
                m_Movement.Reset_Speed();
            }
            else
            {
                transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    protected virtual void Move_To_Lost_Target(Identity identity)
    {
        transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
        if (Can_Move())
        {
            m_Movement.Move_To_See_Point(identity.transform.position);
        }
    }

    public virtual Vector3 Get_Target_Position()
    {
        if (!m_Attack_Target.Has()) { return m_Attack_Position; }
        // Unit targets are aimed at the centre of their sprite collider bounds rather than at
        // their transform.
        return m_Attack_Target.Get().Get_Sprite_Logic().Get_Collider().bounds.center;
    }

    protected virtual void Attacking()
    {
        if (Can_Move())
        {
            m_Movement.Set_Speed(0.0f);
        }
        if (m_Control_Rotation)
        {
            // Points the unit's up axis at the target in 2D; a target straight to the right sets
            // up to (1, 0), giving a z angle of 270 degrees, which the muzzle then receives.
            transform.up = (Vector2)(Get_Target_Position() - transform.position);
        }
        if (m_Muzzle_Position != null)
        {
            m_Muzzle_Position.Change_Angle(transform.eulerAngles.z);
        }
        transform.parent.BroadcastMessage("On_Attacking", SendMessageOptions.DontRequireReceiver);
    }

    protected virtual void Perform_Attack()
    {
        // The target may have died or turned invalid during the prepare time; a positional attack
        // fires regardless.
        if (!enabled || (!Is_Viable_Target(m_Attack_Target.Get()) && !Attacks_Position())) { return; }
        transform.parent.BroadcastMessage("On_Attack_Perform", SendMessageOptions.DontRequireReceiver);
    }

    protected virtual Vector3 Get_Muzzle_Position()
    {
        // Without a Muzzle_Position the unit's own position is used.
        if (m_Muzzle_Position != null) { return m_Muzzle_Position.transform.position; }
        return transform.position;
    }

    /// <summary>
    /// Damages the chosen target first, then other touched units, at most max_units_to_damage in
    /// all. Hostility means a different controller, unless friendly_fire is set or the attacker's
    /// controller is NONE, which hits any faction.
    /// </summary>
    public static void Damage_Targets(Identity attacker, Ownership.Faction attacker_controller,
        Identity attack_target, bool friendly_fire, List<Identity.EntityType> disabled_attack_types,
        List<Collider2D> colliders_touched, int max_units_to_damage, List<Health.Damage> damage, SuperMap superMap)
    {
        if (attack_target != null && (friendly_fire
            || (attack_target.TryGetComponent(out Ownership ownership)
            && (attacker_controller != ownership.Get_Controller() || attacker_controller == Ownership.Faction.NONE))))
        {
            // The chosen target is hit only if it is among the touched colliders, so a unit that
            // left the zone takes no damage.
            if (!disabled_attack_types.Contains(attack_target.Get_Unit_Type())
                && colliders_touched.Contains(attack_target.Get_Sprite_Logic().Get_Collider())
                && attack_target.Get_SuperMap() == superMap
                && attack_target.TryGetComponent(out Health attack_target_health) && attack_target_health.Is_Vulnerable())
            {
                attack_target_health.Take_Damage(damage, attacker);
                max_units_to_damage--;
            }
        }

        foreach (Collider2D collider in colliders_touched)
        {
            // With a count of 1 and the chosen target already hit, the count is 0 and no other
            // unit is damaged.
            if (max_units_to_damage == 0) { break; }

            // The attacker itself is always skipped, and colliders without Sprite_Logic or
            // Identity are ignored.
            if (collider != null && collider.TryGetComponent(out Sprite_Logic sprite_Logic)
                && sprite_Logic.m_Identity != null && sprite_Logic.m_Identity != attacker
                && (friendly_fire || (sprite_Logic.m_Identity.TryGetComponent(out Ownership sprite_ownership)
                && (attacker_controller != sprite_ownership.Get_Controller() || attacker_controller == Ownership.Faction.NONE)))
                && !disabled_attack_types.Contains(sprite_Logic.m_Identity.Get_Unit_Type())
                && sprite_Logic.m_Identity.Get_SuperMap() == superMap)
            {
                // The chosen target was handled above, so it is not damaged a second time here.
                if (attack_target == null || sprite_Logic.m_Identity.gameObject != attack_target.gameObject)
                {
                    if (sprite_Logic.m_Identity.TryGetComponent(out Health health) && health.Is_Vulnerable())
                    {
                        health.Take_Damage(damage, attacker);
                        max_units_to_damage--;
                    }
                }
            }
        }
    }
}
