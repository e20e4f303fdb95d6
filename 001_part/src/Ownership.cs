using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

/// <summary>
/// Holds the owning faction and reports changes to sibling components and to remote subscribers.
/// </summary>
public class Ownership : JsonSerializedMonoBehaviour
{
    public const Faction m_Player_Faction = Faction.West_World_Alliance;
    public const Faction m_Opponent_Faction = Faction.Empire_Ascending_Order;

    public enum Faction
    {
        Neutral_Player,
        West_World_Alliance,
        Empire_Ascending_Order,
        NONE,
    }

    // Serialized Fields

    [Tooltip("This variable stores which player owns this unit.")]
    [SerializeField]
    protected Faction m_Owner = Faction.Empire_Ascending_Order;
    [Tooltip("These objects will receive a message in case this object changes ownership.")]
    [SerializeField, ReadOnly]
    protected Serializable_Transform_HashSet m_Ownership_Change_Subscribers;

    // Non Serialized Fields

    protected Mind_Control_Receiver m_Mind_Control_Receiver;

    // Messages

    protected virtual void Awake()
    {
        m_Mind_Control_Receiver = GetComponent<Mind_Control_Receiver>();
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();

        // Announces the initial owner once on start, so listeners set up for it the same way as
        // for a later change.
        Send_Ownership_Change_Message();
    }

    // Virtuals

    protected virtual Serializable_Transform_HashSet Get_Subscribers()
    {
        // Copies the stored set so the per-map selection and trigger objects are added for this
        // call only and never persisted.
        Serializable_Transform_HashSet subscribers = new Serializable_Transform_HashSet(m_Ownership_Change_Subscribers);

        foreach (SuperTiled2Unity.SuperMap superMap in SuperMaps.Get_SuperMaps(gameObject.scene))
        {
            SuperMap_Controller superMapController = SuperMap_Controller.Get(superMap);
            subscribers.Add(superMapController.Get_UnitSelection().transform);
            subscribers.Add(superMapController.Get_Trigger_Manager().transform);
        }

        return subscribers;
    }

    // Getters and Setters

    public virtual Faction Get_Owner()
    {
        return m_Owner;
    }

    public virtual Faction Get_Controller()
    {
        // A mind controller overrides the owner; without one, the controller is the owner itself.
        Ownership mindController = m_Mind_Control_Receiver?.Get_Mind_Controller_Owner();

        return mindController != null ? mindController.Get_Owner() : m_Owner;
    }

    public virtual bool Is_Player()
    {
        return m_Owner == Faction.West_World_Alliance;
    }

    public virtual bool Is_Controlled_By_Player()
    {
        return Get_Controller() == Faction.West_World_Alliance;
    }

    public virtual bool Is_Neutral()
    {
        return m_Owner == Faction.Neutral_Player;
    }

    public virtual bool Is_Controlled_By_Neutral()
    {
        return Get_Controller() == Faction.Neutral_Player;
    }

    public virtual bool Is_Opponent()
    {
        return m_Owner == Faction.Empire_Ascending_Order;
    }

    public virtual bool Is_Controlled_By_Opponent()
    {
        return Get_Controller() == Faction.Empire_Ascending_Order;
    }

    public virtual void Change_Owner(Faction owner)
    {
        // Stops the current task before the owner changes, so no task keeps running for the old
        // faction.
        transform.parent.BroadcastMessage(nameof(In_Control.On_Stop_Task), SendMessageOptions.DontRequireReceiver);

        m_Owner = owner;
        Send_Ownership_Change_Message();
    }

    // Subscribers

    public interface IOwnership_Change_Subscriber
    {
        void On_Ownership_Change_Remote(Ownership ownership);
    }

    protected virtual void Send_Ownership_Change_Message()
    {
        // Siblings get the new owner first, and the finished message only after all of them have
        // updated.
        transform.parent.BroadcastMessage("On_Ownership_Change", m_Owner, SendMessageOptions.DontRequireReceiver);
        transform.parent.BroadcastMessage("On_Ownership_Change_Finished", SendMessageOptions.DontRequireReceiver);

        List<IOwnership_Change_Subscriber> cachedOwnershipChangeSubscribers = new List<IOwnership_Change_Subscriber>();
        HashSet<IOwnership_Change_Subscriber> visitedOwnershipChangeSubscribers = new HashSet<IOwnership_Change_Subscriber>();
        foreach (Transform connector in Get_Subscribers())
        {
            if (connector == null)
            {
                continue;
            }

            // The list is refilled for each connector, and inactive children are included.
            connector.GetComponentsInChildren(true, cachedOwnershipChangeSubscribers);
            foreach (IOwnership_Change_Subscriber connectedOwnershipChangeSubscriber in cachedOwnershipChangeSubscribers)
            {
                // A subscriber reachable from several connectors, or nested under another one, is
                // notified only once.
                if (!visitedOwnershipChangeSubscribers.Add(connectedOwnershipChangeSubscriber))
                {
                    continue;
                }

                connectedOwnershipChangeSubscriber.On_Ownership_Change_Remote(this);
            }
        }
    }

    public virtual void Subscribe_On_Ownership_Change_Remote(Transform subscriber)
    {
        m_Ownership_Change_Subscribers.Add(subscriber);
    }

    public virtual void Unsubscribe_On_Ownership_Change_Remote(Transform subscriber)
    {
        m_Ownership_Change_Subscribers.Remove(subscriber);
    }
}
