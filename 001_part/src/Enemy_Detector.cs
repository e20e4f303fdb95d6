/*
 * Tracks enemies for a unit through a 2D trigger on a child object. Units staying inside the
 * trigger go into the seen set, while ally alerts, death alerts and remembered attack targets go
 * into the remote set. Each added identity gets this detector subscribed to its death and
 * ownership changes, so it can be dropped from both sets when either happens; leaving the trigger
 * drops it from the seen set only. Ownership or mind-control changes clear both sets and swap the
 * trigger's layer. Try_Get_Target chooses an auto-attack target, checking seen targets before
 * remote ones.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Enemy_Detector : JsonSerializedMonoBehaviour, Health.IDeathSubscriber, Ownership.IOwnership_Change_Subscriber
{
    [Tooltip("Units of this type will remain invisible to this unit.")]
    [SerializeField] protected List<Identity.EntityType> m_Invisible_Types;
    [Tooltip("The unit with this detector can see these enemies.")]
    [SerializeField, ReadOnly] protected SerializableHashSet_Identity m_Targets;
    [Tooltip("The unit with this detector was informed by allies of these enemies or\n        remembered this target after attacking an immediate target.")]
    [SerializeField, ReadOnly] protected SerializableHashSet_Identity m_Remote_Targets;

    [Tooltip("If this is true, this unit will go to attackers they heard from nearby allies.")]
    [SerializeField] protected bool m_React_To_Enemy_Alert = true;
    [Tooltip("If this is true, this unit will go to attackers that killed a nearby ally.")]
    [SerializeField] protected bool m_React_To_Death = true;

    protected Identity m_Identity;
    protected Ownership m_Ownership;

    protected virtual void Awake()
    {
        // The detector sits on a child, so the unit's components are read from the parent.
        m_Identity = transform.parent.GetComponent<Identity>();
        m_Ownership = transform.parent.GetComponent<Ownership>();
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();

        On_SuperMap_Change();
    }

    /// <summary>
    /// Skipped during deserialization. It re-runs Awake to refetch the parent's components,
    /// rescales the trigger and reveals the map for player-owned units.
    /// </summary>
    protected virtual void On_SuperMap_Change()
    {
        if (m_IsDeserializing)
            return;

        Awake();
        Update_Vision_Range();
        Discover_SuperMap();
    }

    /// <summary>
    /// The object's local scale sets the size of the trigger, so rescaling it changes the detection
    /// area.
    /// </summary>
    protected virtual void Update_Vision_Range() => transform.localScale = m_Identity.Get_SuperMap_Controller().Get_VisionRange_Scale();

    protected override void On_Death(bool silent)
    {
        base.On_Death(silent);

        Clear_Targets();
        // Disabling stops detection, since both trigger callbacks return early when the component
        // is not enabled.
        enabled = false;
    }

    protected virtual void Discover_SuperMap()
    {
        if (m_Ownership.Is_Controlled_By_Player())
            m_Identity.Get_SuperMap_Controller().Discover();
    }

    public virtual void Remember_Attack_Target(Identity identity) => Add_Target(m_Remote_Targets, identity);

    public virtual void On_Remote_Attack_Targets(SerializableHashSet_Identity targets)
    {
        if (!m_React_To_Enemy_Alert)
            return;

        foreach (Identity target in targets)
            Add_Target(m_Remote_Targets, target);
    }

    public virtual void On_Death_Alert(Identity attacker)
    {
        if (!m_React_To_Death)
            return;

        Add_Target(m_Remote_Targets, attacker);
    }

    protected virtual void Add_Target(SerializableHashSet_Identity targets, Identity identity)
    {
        // Null is rejected outright, and identities whose unit type is listed as invisible are
        // ignored.
        if (identity == null)
            throw new ArgumentException($"Can't add null as target to {transform.parent.parent.name}");

        if (!Is_Entity_Visible(identity))
            return;

        // A duplicate in this set returns false here, so the death and ownership subscriptions run
        // only on first insertion into a given set.
        if (!targets.Add(identity))
            return;

        if (identity.TryGetComponent(out Health health))
            health.Subscribe_OnDeath(transform);

        // Health is optional on a target, but Ownership is fetched without a check.
        identity.GetComponent<Ownership>().Subscribe_On_Ownership_Change_Remote(transform);
    }

    protected virtual void Clear_Targets()
    {
        Clear_Targets(m_Targets);
        Clear_Targets(m_Remote_Targets);
    }

    protected virtual void Clear_Targets(SerializableHashSet_Identity targets)
    {
        foreach (Identity identity in targets)
            Unsubscribe(identity);

        targets.Clear();
    }

    protected virtual void Unsubscribe(Identity identity)
    {
        // The identity may already be destroyed, in which case Unity's null comparison is true and
        // nothing is unsubscribed.
        if (identity == null)
            return;

        if (identity.TryGetComponent(out Health health))
            health.Unsubscribe_OnDeath(transform);

        if (identity.TryGetComponent(out Ownership ownership))
            ownership.Unsubscribe_On_Ownership_Change_Remote(transform);
    }

    public virtual void On_Death_Remote(Identity identity, Identity attacker, bool silent) => Remove_Target(identity);

    public void On_Ownership_Change_Remote(Ownership ownership) => Remove_Target(ownership.GetComponent<Identity>());

    /// <summary>
    /// Removes the identity from both sets, so a target that dies or changes owner disappears even
    /// if it was only known remotely.
    /// </summary>
    protected virtual void Remove_Target(Identity identity)
    {
        m_Targets.Remove(identity);
        m_Remote_Targets.Remove(identity);
        Unsubscribe(identity);
    }

    protected virtual void OnTriggerStay2D(Collider2D collider)
    {
        if (m_IsDeserializing)
            return;

        if (!enabled)
            return;

        // Follows the physics layer collision matrix; Recompute_Layer picks this trigger's layer
        // from the controller.
        if (Physics2D.GetIgnoreLayerCollision(collider.gameObject.layer, gameObject.layer))
            return;

        if (!collider.TryGetComponent(out Sprite_Logic sprite_logic))
            return;

        Add_Target(m_Targets, sprite_logic.m_Identity);

        // The unit is told of each unit it sees: civilians follow commandos and board chinooks
        // (Civil_Logic.On_Seen_Unit).
        if (Is_Entity_Visible(sprite_logic.m_Identity))
            transform.parent.gameObject.SendMessage("On_Seen_Unit", sprite_logic.m_Identity, SendMessageOptions.DontRequireReceiver);
    }

    protected virtual void OnTriggerExit2D(Collider2D collider)
    {
        if (m_IsDeserializing)
            return;

        if (!enabled)
            return;

        if (Physics2D.GetIgnoreLayerCollision(collider.gameObject.layer, gameObject.layer))
            return;

        if (!collider.TryGetComponent(out Sprite_Logic sprite_logic))
            return;

        if (sprite_logic.m_Identity == null)
            Debug.LogError($"Identity has been destroyed already!");

        // Leaving the trigger removes only the seen entry, and subscriptions stay while the target
        // is still remote so death and ownership notices keep arriving.
        m_Targets.Remove(sprite_logic.m_Identity);

        if (!m_Remote_Targets.Contains(sprite_logic.m_Identity))
            Unsubscribe(sprite_logic.m_Identity);
    }

    protected virtual void On_Start_Mind_Controlled() => Recompute_Layer();

    protected virtual void On_Stop_Mind_Controlled() => Recompute_Layer();

    protected virtual void On_Ownership_Change()
    {
        Recompute_Layer();
        Discover_SuperMap();
    }

    protected virtual void Recompute_Layer()
    {
        // Targets are cleared before the layer changes because enemies under the old controller
        // may not be enemies under the new one.
        Clear_Targets();
        gameObject.layer = LayerNames.Get_Detector_Layer(m_Ownership.Get_Controller());
    }

    public virtual bool Is_Entity_Visible(Identity identity) => !m_Invisible_Types.Contains(identity.Get_Unit_Type());

    public virtual bool Try_Get_Target(Attack attack, out Identity identity_target)
    {
        // The remote set is consulted only when no seen target passes the checks.
        return Try_Get_Target(attack, out identity_target, m_Targets) || Try_Get_Target(attack, out identity_target, m_Remote_Targets);
    }

    /// <summary>
    /// Higher priority wins and ties go to the nearer target by squared 2D distance. For example,
    /// candidates of priority 2 at 9, priority 2 at 4 and priority 1 at 1 select the second one.
    /// </summary>
    protected virtual bool Try_Get_Target(Attack attack, out Identity identity_target, SerializableHashSet_Identity targets)
    {
        identity_target = null;
        int target_priority = -1;
        float min_distance = Mathf.Infinity;

        foreach (Identity target in targets)
        {
            if (!attack.Auto_Attack(target))
                continue;

            int priority = attack.Get_Target_Priority(target);
            float distance = ((Vector2)(transform.position - target.transform.position)).sqrMagnitude;

            if (identity_target == null || priority > target_priority || (priority == target_priority && distance < min_distance))
            {
                identity_target = target;
                target_priority = priority;
                min_distance = distance;
            }
        }

        return identity_target != null;
    }

    public virtual SerializableHashSet_Identity Get_Targets() => m_Targets;

    protected virtual void OnDrawGizmos()
    {
        foreach (Identity target in m_Targets)
        {
            // Orange lines mark seen targets; the slightly lighter shade below marks remote ones.
            Gizmos.color = new Color(1f, 0.6f, 0f);
            Gizmos.DrawLine(transform.position, target.transform.position);
        }

        foreach (Identity target in m_Remote_Targets)
        {
            Gizmos.color = new Color(1f, 0.7f, 0f);
            Gizmos.DrawLine(transform.position, target.transform.position);
        }
    }
}
