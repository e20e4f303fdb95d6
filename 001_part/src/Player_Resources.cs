/*
 * Keeps a resource total and a storage capacity for two factions in nested Player_Resources_Data
 * objects, reached through static methods that use the instance set in Awake. Storage buildings
 * join and leave a faction's set through the ownership-change and death callbacks, each changing
 * that faction's capacity by the building's capacity and its total by the resources it holds.
 * Starting resources are read from custom properties on the scene's maps at start. Every faction
 * other than West_World_Alliance is booked on the Empire_Ascending_Order data, and only the
 * West_World_Alliance data drives an on-screen bar.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SuperTiled2Unity;



public class Player_Resources : JsonSerializedMonoBehaviour
{
    // ================================================================================================================
    // Serialized Attributes

    [SerializeField, ReadOnly] protected Player_Resources_Data m_Resources_WWA;
    [SerializeField, ReadOnly] protected Player_Resources_Data m_Resources_EAO;


    // ================================================================================================================
    // Non-Serialized attributes

    protected readonly Dictionary<Ownership.Faction, string> m_Name_Starting_Resources = new Dictionary<Ownership.Faction, string> {
        { Ownership.Faction.West_World_Alliance, "Starting_Resources_WWA" },
        { Ownership.Faction.Empire_Ascending_Order, "Starting_Resources_EAO" },
    };

    /// <summary>
    /// Set in Awake; the static methods read whichever instance awoke last and fail before any has.
    /// </summary>
    protected static Player_Resources m_Instance;

    /// <summary>
    /// Capacity is always clamped to 5000 to 99999, whatever storages add or remove.
    /// </summary>
    protected const int m_Minimum_Capacity = 5000;
    protected const int m_Max_Capacity = 99999;



    // ================================================================================================================
    // Awake, Start

    protected virtual void Awake()
    {
        m_Instance = this;
        // Only the West_World_Alliance data gets a bar; the other keeps a null one, which its
        // Add_Resources skips.
        Get_Player_Resources(Ownership.Faction.West_World_Alliance).Set_SubstanceD_Bar(transform.root.GetComponentInChildren<SubstanceD_Bar>());
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();
        // Must figure out the custom properties of this level, because GameSettings has already been serialized and its data is lost.
        foreach (var super_map in SuperMaps.Get_SuperMaps(gameObject.scene)) {
            // Determines the player resources at the beginning, if a custom property is set.
            if (super_map.TryGetComponent(out SuperCustomProperties props)) {
                foreach (var pair in m_Name_Starting_Resources) {
                    // Each map with custom properties adds its amounts, so properties on several
                    // maps add up.
                    Add_Starting_Resources(props, pair.Key, pair.Value);
                }
            }
        }
    }

    protected virtual void Add_Starting_Resources(SuperCustomProperties super_custom_properties, Ownership.Faction owner, string custom_property_name)
    {
        // A missing property leaves the faction with no starting resources.
        if (!super_custom_properties.TryGetCustomProperty(custom_property_name, out var data)) return;

        if (!Int_Serializer.Try_Parse(data.m_Value, out int result)) {
            Debug.LogError("Could not parse starting resources for faction " + owner);
            return;
        }
        // Added with ignore_capacity true, so the starting total may exceed the capacity.
        if (Add_Resources(owner, result, true) != 0) {
            Debug.LogError("Starting resources for faction " + owner + " exceed maximum amount of resources");
            return;
        }
        if (owner == Ownership.Faction.West_World_Alliance) {
            // Statistics record the starting amount of the player's faction only.
            Statistics_Tracker.Get().Set_Starting_Resources(result);
        }
    }


    // ================================================================================================================
    // Static creator/accessor methods

    public static Player_Resources Get()
    {
        return m_Instance;
    }

    public static int Get_Free_Capacity(Ownership.Faction owner)
    {
        return Get_Player_Resources(owner).Get_Free_Capacity();
    }

    /// <returns>Returns the part that could not be added.</returns>
    public static int Add_Resources(Ownership.Faction owner, int resources, bool ignore_capacity)
    {
        return Get_Player_Resources(owner).Add_Resources(resources, ignore_capacity);
    }

    /// <returns>Returns the part that could not be added, because the storages are filled.</returns>
    public static int Distribute_Resources_To_Free_Storages(Ownership.Faction owner, int resources)
    {
        // Fills the faction's storage buildings and does not change its recorded total.
        return Get_Player_Resources(owner).Distribute_Resources_To_Free_Storages(resources);
    }

    public static int Get_Player_Resources()
    {
        return Get_Player_Resources(Ownership.Faction.West_World_Alliance).Get_Resources();
    }

    protected static Player_Resources_Data Get_Player_Resources(Ownership.Faction owner)
    {
        // Any faction but West_World_Alliance, neutral included, gets the Empire_Ascending_Order
        // data.
        return owner == Ownership.Faction.West_World_Alliance ? m_Instance.m_Resources_WWA : m_Instance.m_Resources_EAO;
    }

    
    // ================================================================================================================
    // Event call backs

    public virtual void On_Ownership_Change(Resource_Storage_Logic resource_storage_logic, Ownership.Faction faction, bool gain_resources)
    {
        // The storage is taken off the other faction first; removing one not held there returns
        // false and changes nothing.
        if (faction == Ownership.Faction.West_World_Alliance) {
            m_Resources_EAO.Remove_Resource_Storage(resource_storage_logic);
            m_Resources_WWA.Add_Resource_Storage(resource_storage_logic, gain_resources);
        } else {
            m_Resources_WWA.Remove_Resource_Storage(resource_storage_logic);
            m_Resources_EAO.Add_Resource_Storage(resource_storage_logic, gain_resources);
        }
    }

    public virtual void On_Death(Resource_Storage_Logic resource_storage_logic)
    {
        // Goes by the current owner, with the same West_World_Alliance split as
        // Get_Player_Resources.
        if (resource_storage_logic.GetComponent<Ownership>().Get_Owner() == Ownership.Faction.West_World_Alliance) {
            m_Resources_WWA.Remove_Resource_Storage(resource_storage_logic);
        } else {
            m_Resources_EAO.Remove_Resource_Storage(resource_storage_logic);
        }
    }


    // ================================================================================================================
    // Set_Resources

    [System.Serializable]
    protected class Player_Resources_Data
    {
        /// <summary>
        /// Starts at the minimum, 5000, before any storage is counted.
        /// </summary>
        [SerializeField, ReadOnly] protected int m_Capacity = m_Minimum_Capacity;
        /// <summary>
        /// Not serialized; set only through Set_SubstanceD_Bar in Awake.
        /// </summary>
        protected SubstanceD_Bar m_SubstanceD_Bar;
        [SerializeField, ReadOnly] protected SerializableHashSet_Resource_Storage_Logic m_Resource_Storages;
        [SerializeField, ReadOnly] protected int m_Total_Resources;


        public virtual void Set_SubstanceD_Bar(SubstanceD_Bar substanceD_Bar)
        {
            m_SubstanceD_Bar = substanceD_Bar;
        }

        public virtual bool Add_Resource_Storage(Resource_Storage_Logic resource_storage_logic, bool gain_resources)
        {
            bool result = m_Resource_Storages.Add(resource_storage_logic);

            // The set rejects duplicates, so a storage added twice raises capacity and resources
            // only once.
            if (!result) return false;

            Add_Capacity(resource_storage_logic.Get_Capacity());

            if (gain_resources) {
                // Limited by free capacity and the overflow is discarded: capacity 5000, total
                // 4800 and a storage holding 500 add only 200.
                Add_Resources(resource_storage_logic.Get_Resources(), false);
            } else {
                // When resources are not gained, the storage drops its stock instead of it being
                // counted.
                resource_storage_logic.Drop_Resources();
            }
            return true;
        }

        public virtual bool Remove_Resource_Storage(Resource_Storage_Logic resource_storage_logic)
        {
            var result = m_Resource_Storages.Remove(resource_storage_logic);

            if (!result) return false;

            Add_Capacity(-resource_storage_logic.Get_Capacity());
            // A negative amount passes the free-capacity limit untouched, since Min(-800, free) is
            // -800 for any free capacity of 0 or more, so the whole stock is subtracted.
            Add_Resources(-resource_storage_logic.Get_Resources(), false);

            return true;
        }

        protected virtual void Add_Capacity(int addition)
        {
            // Because each step is clamped, adding and then removing the same storage may not
            // restore the old value: 99000 + 2000 clamps to 99999, and removing 2000 leaves 97999.
            m_Capacity = Mathf.Max(m_Minimum_Capacity, Mathf.Min(m_Max_Capacity, m_Capacity + addition));
        }

        public virtual float Get_Capacity()
        {
            return m_Capacity;
        }

        public virtual int Get_Free_Capacity()
        {
            // Never negative, although the total can exceed capacity after starting resources or a
            // capacity drop.
            return Mathf.Max(0, m_Capacity - m_Total_Resources);
        }

        public virtual int Get_Resources()
        {
            return m_Total_Resources;
        }

        /// <returns>Returns the resources that could not be added.</returns>
        public virtual int Add_Resources(int resources, bool ignore_capacity)
        {
            // With capacity 5000, total 4500 and 700 offered, 500 are added and 200 returned.
            int added_resources = ignore_capacity ? resources : Mathf.Min(resources, Get_Free_Capacity());
            m_Total_Resources += added_resources;

            if (added_resources != 0) {
                // The bar is redrawn only when the total actually changed.
                m_SubstanceD_Bar?.Update_Resource_Counter();
            }

            return resources - added_resources;
        }

        /// <returns>Returns the resources that could not be added.</returns>
        public virtual int Distribute_Resources_To_Free_Storages(int resources)
        {
            int resources_left_to_distribute = resources;

            // Each storage's Add_Resources result becomes the amount still to place, and the loop
            // stops once it reaches 0; HashSet order decides which storages fill first.
            foreach (var storage in m_Resource_Storages) {
                resources_left_to_distribute = storage.Add_Resources(resources_left_to_distribute);
                if (resources_left_to_distribute == 0) break;
            }

            return resources_left_to_distribute;
        }
    }

}
