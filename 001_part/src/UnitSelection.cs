/*
 * Tracks what the player has selected: any number of player-owned units, or at most one enemy
 * unit, plus m_Selected_Controllable_Units, the set that orders go to. Player and enemy selections
 * exclude each other: adding a player unit deselects the enemy, and selecting an enemy clears
 * everything first. An enemy joins the controllable set only while mind controlled, and death,
 * ownership change and loss of mind control remove units through Remove_From_Selection. A right
 * mouse click clears the selection in LateUpdate unless the in-game menu is open or a
 * deserialization is running.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitSelection : JsonSerializedMonoBehaviour, Health.IDeathSubscriber, Ownership.IOwnership_Change_Subscriber
{
    [SerializeField][ReadOnly] protected SerializableHashSet_Identity m_SelectedPlayerUnits;

    [SerializeField][ReadOnly] protected Serialized_Identity_Reference m_SelectedEnemyUnit;

    [Tooltip("This contains either all selected player units or\n" +
        "        one selected controllable enemy units.")]
    [SerializeField][ReadOnly] protected SerializableHashSet_Identity m_Selected_Controllable_Units;

    protected Hotkey_Preferences m_Hotkey_Preferences;

    protected virtual void Awake()
    {
        m_Hotkey_Preferences = Hotkey_Preferences.Get_Hotkey_Preferences();
    }

    /// <summary>
    /// LateUpdate runs after every Update in the frame, so Update handlers still see the selection
    /// when the right click happens.
    /// </summary>
    protected virtual void LateUpdate()
    {
        if (!m_IsDeserializing && !IngameMenuController.Is_Menu_Active() && Input.GetMouseButtonDown(1))
        {
            ClearSelection();
        }
    }

    public virtual void On_Death_Remote(Identity identity, Identity attacker, bool silent)
    {
        Remove_From_Selection(identity);
    }

    public virtual void On_Ownership_Change_Remote(Ownership ownership)
    {
        Remove_From_Selection(ownership.GetComponent<Identity>());
    }

    /// <summary>
    /// True for a selected player unit or the selected enemy, even if that enemy is not
    /// controllable.
    /// </summary>
    public virtual bool Is_Selected(Identity identity)
    {
        return m_SelectedPlayerUnits.Contains(identity) || m_SelectedEnemyUnit.Get() == identity;
    }

    public virtual void ClearSelection()
    {
        DeselectEnemyUnit();
        m_SelectedPlayerUnits.Clear();
        m_Selected_Controllable_Units.Clear();
    }

    /// <summary>
    /// The enemy is also dropped from the controllable set so orders stop reaching a deselected
    /// mind-controlled unit.
    /// </summary>
    public virtual void DeselectEnemyUnit()
    {
        if (m_SelectedEnemyUnit.Has())
        {
            m_Selected_Controllable_Units.Remove(m_SelectedEnemyUnit.Get());
            m_SelectedEnemyUnit.Clear();
        }
    }

    /// <summary>
    /// With the append key held, the new units join the current selection; otherwise they replace
    /// it.
    /// </summary>
    public virtual void Append_Or_Replace_Selection(IEnumerable<Identity> identities)
    {
        if (Is_Appending())
        {
            Append_To_Selection(identities);

            return;
        }

        ClearSelection();
        Append_To_Selection(identities);
    }

    public virtual bool Is_Appending()
    {
        return Input.GetKey(m_Hotkey_Preferences.m_KeyCode_Append_To_Selection);
    }

    protected virtual void Append_To_Selection(IEnumerable<Identity> identities)
    {
        HashSet<Identity> hash_order_acknowledge = new HashSet<Identity>();

        foreach (Identity identity in identities)
        {
            // Only player owned units are added; Add returns false for units already selected, so
            // they do not play the sound again. A selected enemy leaves the selection for them.
            if (identity.TryGetComponent<Ownership>(out Ownership ownership) && ownership.Is_Player() && m_SelectedPlayerUnits.Add(identity))
            {
                DeselectEnemyUnit();
                hash_order_acknowledge.Add(identity);
                m_Selected_Controllable_Units.Add(identity);
            }
        }

        Sound_Logic.Play_Selection_Sound(hash_order_acknowledge);
    }

    /// <summary>
    /// Clears the identity from all three selections; the enemy slot is cleared only when it holds
    /// this identity.
    /// </summary>
    public virtual void Remove_From_Selection(Identity identity)
    {
        m_SelectedPlayerUnits.Remove(identity);
        m_Selected_Controllable_Units.Remove(identity);

        if (m_SelectedEnemyUnit.Get() == identity)
        {
            DeselectEnemyUnit();
        }
    }

    public virtual Identity Get_Selected_Enemy_Unit()
    {
        return m_SelectedEnemyUnit.Get();
    }

    /// <summary>
    /// The selection sound plays even when the enemy is not mind controlled and so cannot take
    /// orders.
    /// </summary>
    public virtual void Select_Enemy_Unit(Identity identity)
    {
        ClearSelection();
        m_SelectedEnemyUnit.Set(identity);

        if (identity.TryGetComponent<Mind_Control_Receiver>(out Mind_Control_Receiver mind_control_receiver) && mind_control_receiver.Is_Mind_Controlled())
        {
            m_Selected_Controllable_Units.Add(identity);
        }

        Sound_Logic.Play_Selection_Sound(identity);
    }

    public virtual SerializableHashSet_Identity Get_Selected_Controllable_Units()
    {
        return m_Selected_Controllable_Units;
    }

    /// <summary>
    /// An enemy that becomes mind controlled while selected starts taking orders without being
    /// reselected.
    /// </summary>
    public virtual void On_Start_Mind_Controlled(Identity identity)
    {
        if (identity == m_SelectedEnemyUnit.Get())
        {
            m_Selected_Controllable_Units.Add(identity);
        }
    }

    /// <summary>
    /// Removes the unit completely, so a selected enemy whose control ends is deselected rather
    /// than kept without orders.
    /// </summary>
    public virtual void On_Stop_Mind_Controlled(Identity identity)
    {
        Remove_From_Selection(identity);
    }
}
