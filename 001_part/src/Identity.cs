/*
 * Holds an entity's type and the SuperMap it belongs to, with serializable reference and set
 * wrappers for Identity. Awake caches Ownership and the Sprite_Logic under the same parent, then
 * balances the entity and adopts any enclosing SuperMap. Set_SuperMap with a position moves the
 * entity root under the new map's EntitySpawn and places it there. It then updates the map and
 * controller, drops the unit from the old map's selection, and broadcasts On_SuperMap_Change.
 */
using System;

using Pathfinding;

using SuperTiled2Unity;

using UnityEngine;

[Serializable]
public class Serialized_Identity_Reference : SerializedComponentReference<Identity>
{
    public Serialized_Identity_Reference(Identity identity)
    {
        Set(identity);
    }
}

[Serializable]
public class Serialized_Identity_List : SerializedComponentReferenceList<Identity> { }

[Serializable]
public class SerializableHashSet_Identity : SerializableHashSet<Identity> { }


public class Identity : MonoBehaviour
{
	public enum EntityType
    {
        Soldier,
        SoldierHidden,
        Commando,
        Humvee,
        Dog,
        Engineer,
        Destroyer,
        Civil,
        Harvester,
        Worm,
        Chinook,
        Mutant,
        GunTurretMedium,
        WatchTowerShort,
        WatchTowerLong,
        CommandCenter,
        TowerWardenclyffe,
        Refinery,
        BarracksEAO,
        WarFactory,
        Barrel,
        Hovercraft,
        Airplane,
        Church,
        House,
        Bridge,
        SoldierBazooka,
        Screamer,
        BrainSpider,
        BarricadesHeavy,
        BarricadesSandBags,
        BarricadesWheels,
        BarricadesWiredFence,
        BarricadesWoodFence,
        Trolley,
        SuperMap_Exit,
        Tent,
        GasTank,
        Satellite_Dish,
        PowerGenerator,
        PowerPole,
        RobotArm,
        Hut,
        GunTurretBig,
        Noyi,
        Spy,
        Grenadier,
        Computer22,
        FlamethrowerTower,
        GuardTower,
        Laboratory,
        PowerPlant,
        Radar,
        Silo,

    }

    [SerializeField]
    protected EntityType m_Type_Unit;

	protected Ownership m_Ownership;

	protected Sprite_Logic m_Sprite_Logic;

	protected SuperMap m_SuperMap;
    protected SuperMap_Controller m_SuperMap_Controller;

	/// <summary>
	/// Sprite_Logic.Awake is called directly, so it has run before Balancing.Balance(this)
	/// regardless of Unity's Awake order.
	/// </summary>
	protected virtual void Awake()
	{
		m_Ownership = GetComponent<Ownership>();
        m_Sprite_Logic = transform.parent.GetComponentInChildren<Sprite_Logic>();
        m_Sprite_Logic.Awake();

        Balancing.Balance(this);

        SuperMap superMap = GetComponentInParent<SuperMap>();
        // An entity outside any SuperMap keeps a null map and controller until Set_SuperMap is
        // called.
        if (superMap != null)
        {
            Set_SuperMap(superMap);
        }
	}

    public virtual Sprite_Logic Get_Sprite_Logic()
    {
        return m_Sprite_Logic;
    }

    public virtual SuperMap Get_SuperMap()
    {
        return m_SuperMap;
    }

    protected virtual void Set_SuperMap(SuperMap superMap)
    {
        // Only a move away from a previous map removes the unit from that map's selection. On the
        // first assignment the controller is still null.
        if (m_SuperMap_Controller != null && m_SuperMap != superMap)
        {
            m_SuperMap_Controller.Get_UnitSelection().Remove_From_Selection(this);
        }

        m_SuperMap = superMap;
        m_SuperMap_Controller = SuperMap_Controller.Get(m_SuperMap);

        Send_SuperMap_Change_Message();
    }

    protected virtual void Send_SuperMap_Change_Message()
    {
        transform.parent.BroadcastMessage("On_SuperMap_Change", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Set_SuperMap(SuperMap superMap, Vector2 position)
    {
        // Reparents the entity root (this object's parent), not this object.
        transform.parent.SetParent(SuperMap_Controller.Get(superMap).Get_EntitySpawn().transform);
        // A pathfinding agent is teleported so its own position follows. Other entities just have
        // their transform moved.
        if (TryGetComponent(out AIPath aiPath))
        {
            aiPath.Teleport(position);
        }
        else
        {
            transform.position = position;
        }
        Set_SuperMap(superMap);
    }

    public virtual SuperMap_Controller Get_SuperMap_Controller()
	{
		return m_SuperMap_Controller;
	}

	public virtual EntityType Get_Unit_Type()
	{
		return m_Type_Unit;
	}
}
