using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Serialized_Transporter_Reference : SerializedComponentReference<Transporter> { }

/// <summary>
/// Keeps the list of boarded units and notifies its own children and the remote subscribers
/// whenever that list changes.
/// </summary>
public abstract class Transporter : JsonSerializedMonoBehaviour
{
    [Tooltip("The transporter currently boards these units.")]
    [SerializeField, ReadOnly]
    protected Serialized_Identity_List m_Transported_Units;
    [Tooltip("These unit types can be boarded to this transporter.")]
    [SerializeField]
    protected List<Identity.EntityType> m_Transportable_Unit_Types;
    [Tooltip("Whether the user is allowed to initiate boarding or unboard units to this transporter.\n" +
        "        If it is false, then trigger scripts can still initiate boarding or unboarding.")]
    [SerializeField, ReadOnly]
    protected bool m_User_Controlled_Transporting;
    [Tooltip("These objects will receive a message when a unit has boarded this transporter.")]
    [SerializeField, ReadOnly]
    protected Serializable_Transform_HashSet m_Board_Subscribers;

    // Messages

    protected override void On_Death(bool silent)
    {
        // Passengers die together with the transporter, with the same silent flag.
        base.On_Death(silent);

        // Destroy Units
        foreach (Identity identity in m_Transported_Units)
        {
            // The list may hold destroyed entries, or null ones after a load; they are skipped.
            if (identity != null && identity.TryGetComponent<Health>(out Health health))
            {
                health.Set_Health(0, null, silent);
            }
        }
    }

    // Virtuals
    public virtual void Subscribe_Boarded_Units_Change(GameObject subscriber)
    {
        m_Board_Subscribers.Add(subscriber.transform);
    }

    // Getter

    public virtual bool Is_User_Controlled()
    {
        return m_User_Controlled_Transporting;
    }

    /// <summary>
    /// Determines whether this transporter can board a given identity.
    /// </summary>
    /// <returns><c>true</c> if this transporter can board the specified identity; otherwise, <c>false</c>.</returns>
    /// <param name="identity">The identity that wants to board.</param>
    public virtual bool Can_Board(Identity identity)
    {
        return identity != null &&
            m_Transportable_Unit_Types.Contains(identity.Get_Unit_Type()) &&
            !m_Transported_Units.Contains(identity) &&
            identity.TryGetComponent<Ownership>(out Ownership ownership) &&
            (ownership.Get_Controller() == GetComponent<Ownership>().Get_Controller() || ownership.Is_Controlled_By_Neutral());
    }

    /// <summary>
    /// Determines whether this transporter can unboard a given identity.
    /// </summary>
    /// <returns><c>true</c> if this transporter can unboard the specified identity; otherwise, <c>false</c>.</returns>
    /// <param name="identity">The identity that wants to unboard.</param>
    public virtual bool Can_Unboard(Identity identity)
    {
        return identity != null && Boards_Unit(identity);
    }

    /// <summary>
    /// Determines whether this transporter can unboards at least one unit.
    /// </summary>
    /// <returns><c>true</c> if this instance can unboard any unit; otherwise, <c>false</c>.</returns>
    public virtual bool Can_Unboard_Any()
    {
        foreach (Identity unitIdentity in m_Transported_Units)
        {
            if (Can_Unboard(unitIdentity))
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool Has_Units_Boarded()
    {
        foreach (Identity unit in m_Transported_Units)
        {
            // Destroyed entries stay in the list, so only live units are counted.
            if (unit != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Determines whether this transporter has boarded a given unit right now.
    /// </summary>
    /// <returns><c>true</c>, if the unit is currently boarded, <c>false</c> otherwise.</returns>
    /// <param name="identity">The identity of the unit.</param>
    public virtual bool Boards_Unit(Identity identity)
    {
        return identity != null  && m_Transported_Units.Contains(identity);
    }

    // Virtual Board And Unboard Identities

    /// <summary>
    /// This method is used to board units to this transporter. If you want to board units, use this method.
    /// Please note that this method is used on both the subscriber and the publisher and thus may cause a cyclic behavior.
    /// If you want to make to handshake between publisher and subscriber, make your own method.
    /// </summary>
    /// <returns><c>true</c>, if the unit has boarded the transporter, <c>false</c> otherwise.</returns>
    /// <param name="identity">the unit that wants to board.</param>
    public virtual bool Board_Unit(Identity identity)
    {
        if (!Can_Board(identity))
        {
            return false;
        }

        m_Transported_Units.Add(identity);
        Send_Boarded_Units_Change();
        return true;
    }

    public virtual void Unboard_All(bool force)
    {
        // Iterates backwards because each successful unboard removes its entry from the list. The
        // force flag is not used here.
        for (int i = m_Transported_Units.Count - 1; i >= 0; i--)
        {
            // Null entries fail the unboard check and are left in the list.
            Unboard_Unit(m_Transported_Units[i]);
        }
    }

    /// <summary>
    /// This method is used to unboard units from this transporter. If you want to unboard units, use this method.
    /// Please note that this method is used on both the subscriber and the publisher and thus may cause a cyclic behavior.
    /// If you want to make to handshake between publisher and subscriber, make your own method.
    /// </summary>
    /// <returns><c>true</c>, if the unit has unboarded the transporter, <c>false</c> otherwise.</returns>
    /// <param name="identity">the unit that wants to unboard.</param>
    public virtual bool Unboard_Unit(Identity identity)
    {
        if (!Can_Unboard(identity))
        {
            return false;
        }

        m_Transported_Units.Remove(identity);
        Send_Boarded_Units_Change();
        return true;
    }

    // Publishing
    protected virtual void Send_Boarded_Units_Change()
    {
        // Sent to this object and its children, not to the parent, which differs from the other
        // components.
        BroadcastMessage("On_Boarded_Units_Change", SendMessageOptions.DontRequireReceiver);

        foreach (Transform element in m_Board_Subscribers)
        {
            if(element != null)
            {
                // The transporter is passed along so a subscriber can tell which transporter
                // changed.
                element.BroadcastMessage("On_Boarded_Units_Change_Remote", this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    // Transport

    public virtual void On_Move_To_Transporter(Movement movement)
    {
        // Does nothing by default.
    }

    /// <summary>
    /// Defaults are set in the constructor so that newly added components start with the infantry
    /// types and user control enabled. Serialized data replaces them.
    /// </summary>
    protected Transporter()
    {
        m_Transported_Units = new Serialized_Identity_List();
        m_Transportable_Unit_Types = new List<Identity.EntityType>
        {
            Identity.EntityType.Civil,
            Identity.EntityType.Commando,
            Identity.EntityType.Dog,
            Identity.EntityType.Engineer,
            Identity.EntityType.Soldier,
            Identity.EntityType.SoldierBazooka,
            Identity.EntityType.Noyi,
            Identity.EntityType.Spy,
            Identity.EntityType.Grenadier
        };
        m_User_Controlled_Transporting = true;
    }
}
