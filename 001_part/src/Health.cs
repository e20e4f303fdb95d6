/*
 * Tracks an entity's hit points and runs its death sequence. Init stores maximum health and armor
 * class, then Start_Serialized copies the maximum into current health and broadcasts
 * On_Health_Change to the entity hierarchy. Hits arrive through Take_Damage, which applies the
 * first Damage entry matching the armor class via Set_Health. Set_Health clamps at zero and calls
 * Death when health reaches zero. Death plays the kill sound and spawns death prefabs unless
 * silent, notifies IDeathSubscriber components found under the subscriber transforms, broadcasts
 * On_Death_Attacker and On_Death, and finally destroys this component through GUID_Manager.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Health : JsonSerializedMonoBehaviour
{
    /// <summary>
    /// Pairs a damage range with the one armor class it applies to; Take_Damage ignores entries
    /// whose class differs from the target's.
    /// </summary>
    [Serializable]
    public class Damage 
    {
        [SerializeField]
        [ReadOnly]
        protected ArmorClass m_Armor_Class;

        [SerializeField]
        [ReadOnly]
        protected float		 m_Damage_Max;

        [SerializeField]
        [ReadOnly]
        protected float		 m_Damage_Min;


        /// <summary>
        /// Fixed damage: minimum and maximum are both set to the same value.
        /// </summary>
        public Damage(ArmorClass armor_class, float damage)
        {
            m_Armor_Class = armor_class;
            m_Damage_Min  = damage;
            m_Damage_Max  = damage;
        }

        public Damage(ArmorClass armor_class, float damage_min, float damage_max)
        {
            m_Armor_Class = armor_class;
            m_Damage_Min  = damage_min;
            m_Damage_Max  = damage_max;
        }

        /// <summary>
        /// Draws a new value through RandomRange on every call, so repeated hits from one Damage
        /// can differ.
        /// </summary>
        public virtual float Get_Damage()
        {
            return RandomRange.GetRandom(m_Damage_Min, m_Damage_Max);
        }

        public virtual ArmorClass Get_Armor_Class()
        {
            return m_Armor_Class;
        }
    }

	/// <summary>
	/// Current health. Once it reaches 0 it stays there, because Set_Health returns early for a
	/// dead entity.
	/// </summary>
	[SerializeField]
    [ReadOnly]
    protected float m_Health;

    [Tooltip(@"These objects are instantiated when this entity dies.
        This should only contain prefabs that change the gameplay.
        Prefabs that are only graphical / acoustical props should be spawned from Sprite_Logic.Death.")]
    [SerializeField]
    protected List<EntitySpawn.Spawn_Prefab> m_Death_Prefabs;


    [Tooltip("These objects will receive a message in case this object has been destroyed.")]
    [SerializeField]
    [ReadOnly]
    protected Serializable_Transform_HashSet m_Death_Subscribers;


    /// <summary>
    /// Not serialized; it stays 0 unless Init sets it.
    /// </summary>
    protected float m_Max_Health;
    protected ArmorClass m_Armor_Class;

    /// <summary>
    /// Also serves as the spawned marker: without an Identity on this object, Death logs an error
    /// instead of running and Has_Been_Spawned returns false.
    /// </summary>
    protected Identity m_Identity;
    protected Parachute m_Parachute;


    public enum ArmorClass
    {
        None, Light, Medium, Heavy, Hyper_Heavy
    }

    protected virtual void Awake()
    {
        m_Identity = GetComponent<Identity>();
        m_Parachute = GetComponent<Parachute>();
    }

    public virtual float Get_Health()
    {
        return m_Health;
    }

    public virtual float Get_Max_Health()
    {
        return m_Max_Health;
    }

    public virtual void Init(float health, ArmorClass armor)
    {
        m_Max_Health = health;
        m_Armor_Class = armor;
    }

	/// <summary>
	/// Init must run before this. Otherwise m_Max_Health is still 0, health starts at 0, and every
	/// later Set_Health call returns early.
	/// </summary>
	protected override void Start_Serialized()
	{
        base.Start_Serialized();

        m_Health = m_Max_Health;

		transform.parent.BroadcastMessage(
			"On_Health_Change",
			SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Set_Health(
		float health,
		Identity attacker = null,
		bool silent_death = false)
	{
		// The zero check makes death fire at most once. Any call on a dead entity, healing
		// included, returns. An unchanged value skips a redundant broadcast.
		if (m_Health == 0 || m_Health == health)
		{
			return;
		}

		// Overkill is clamped. For example, health 10 hit for 25 gives -15, which is stored as 0
		// and triggers Death.
		m_Health = Mathf.Max(0, health);

		transform.parent.BroadcastMessage(
			"On_Health_Change",
			SendMessageOptions.DontRequireReceiver);

        // Death runs after the broadcast, so On_Health_Change receivers already see zero health.
        if (m_Health == 0)
		{
			Death(attacker, silent_death);
		}
	}

	protected virtual void Death(Identity attacker, bool silent)
    {
        // Without an Identity, no message is sent and the component is not destroyed.
        if (m_Identity == null)
        {
            Debug.LogError("Unit " + name + "/" + transform?.parent?.name + " is not alive and can't die");
            return;
        }

        // A silent death skips the sound and the gameplay prefabs, but subscribers and broadcasts
        // below still run.
        if (!silent)
		{
            Sound_Logic.Play_Kill_Sound(attacker);
            m_Identity.Get_SuperMap_Controller().Get_EntitySpawn().Spawn_Prefabs(m_Death_Prefabs, transform.position);
		}

        //inform subscribers of my death
        List<IDeathSubscriber> deathSubscribers = new List<IDeathSubscriber>();
        // One component can be reached through several subscriber transforms, for example when one
        // subscriber sits under another. The set makes sure each component gets On_Death_Remote
        // only once. The list is reused and refilled for each subscriber.
        HashSet<IDeathSubscriber> uniqueDeathSubscribers = new HashSet<IDeathSubscriber>();
        foreach (Transform subscriber in Get_Death_Subscribers())
        {
            // Destroyed Unity objects compare equal to null, so stale subscriber entries are
            // skipped.
            if (subscriber == null) continue;
            subscriber.GetComponentsInChildren<IDeathSubscriber>(true, deathSubscribers);
            foreach (var uniqueSubscriber in deathSubscribers)
            {
                if (uniqueDeathSubscribers.Add(uniqueSubscriber))
                {
                    uniqueSubscriber.On_Death_Remote(m_Identity, attacker, silent);
                }
            }
        }

        // Skips attackers that are null or already destroyed.
        if (attacker != null && attacker.gameObject != null)
        {
            transform.parent.BroadcastMessage(
                "On_Death_Attacker",
                attacker,
                SendMessageOptions.DontRequireReceiver);
        }

        transform.parent.BroadcastMessage(
	    "On_Death",
	    silent,
	    SendMessageOptions.DontRequireReceiver);

        // Destruction comes last, after every notification has been sent.
        GUID_Manager.Destroy_Serialized(this);
    }

    /// <summary>
    /// Returns a new list, so the stored set is never extended. It holds the stored subscribers,
    /// plus the unit selection and trigger manager of every SuperMap in this scene, plus the
    /// statistics tracker.
    /// </summary>
    protected virtual List<Transform> Get_Death_Subscribers()
    {
        List<Transform> subscribers = new List<Transform>(m_Death_Subscribers);

        foreach (var superMap in SuperMaps.Get_SuperMaps(gameObject.scene))
        {
            var mapController = SuperMap_Controller.Get(superMap);
            // temporary fix: the user controller has to receive the message to inform its AI system of the
            // destruction of the object in case free units need to become guards
            subscribers.Add(mapController.Get_UnitSelection().transform);
            subscribers.Add(mapController.Get_Trigger_Manager().transform);
        }

        subscribers.Add(Statistics_Tracker.Get().transform);

        return subscribers;
    }

    /// <summary>
    /// An entity without a Parachute counts as not parachuting, so only its health decides.
    /// </summary>
    public virtual bool Is_Vulnerable()
	{
		return m_Health > 0 &&
			(m_Parachute == null || !m_Parachute.Is_Parachuting());
	}

	/// <summary>
	/// Applies only the first entry whose class matches. For example, Heavy armor hit with [Light
	/// 5, Heavy 20, Heavy 30] takes 20. If no entry matches, nothing happens.
	/// </summary>
	public virtual void Take_Damage(
		List<Damage> damage,
		Identity attacker)
	{
        foreach (var singleDamage in damage)
        {
            if (m_Armor_Class == singleDamage.Get_Armor_Class())
            {
                Set_Health(m_Health - singleDamage.Get_Damage(), attacker, false);
                return;
            }
        }
    }


	public virtual void Subscribe_OnDeath(Transform subscriber)
	{
		m_Death_Subscribers.Add(subscriber);
	}

	public virtual void Unsubscribe_OnDeath(Transform subscriber)
	{
		m_Death_Subscribers.Remove(subscriber);
	}

	public virtual bool Has_Been_Spawned()
	{
		return m_Identity != null;
	}

    /// <summary>
    /// Implemented by components under a subscriber transform. It receives the dead Identity, the
    /// attacker (which may be null) and the silent flag.
    /// </summary>
    public interface IDeathSubscriber
    {
        void On_Death_Remote(Identity identity, Identity attacker, bool silent);
    }
}
