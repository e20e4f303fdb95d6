/*
 * Keeps ten numbered selection groups of units; they are stored through JSON serialization and
 * their unit references are rebuilt in DeserializeReferences. Setting a group replaces its
 * contents with the current controllable selection and moves each unit out of every other group,
 * so a unit belongs to at most one group. Recalling a group hands its active members on the active
 * super map to UnitSelection. The component subscribes to the death and ownership change of each
 * grouped unit so those units leave the groups, and unsubscribes when a unit leaves a group.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SuperTiled2Unity;

public class UnitSelectionGroups : JsonSerializedMonoBehaviour, Health.IDeathSubscriber, Ownership.IOwnership_Change_Subscriber
{
    [SerializeField][ReadOnly] protected SerializableHashSet_Identity[] m_Selection_Groups = new SerializableHashSet_Identity[10];

    protected Hotkey_Preferences m_Hotkey_Preferences;

    protected virtual void Awake()
    {
        m_Hotkey_Preferences = Hotkey_Preferences.Get_Hotkey_Preferences();
    }

    public override void DeserializeReferences()
    {
        base.DeserializeReferences();

        // Each group restores its own unit references after the base class has run.
        foreach(SerializableHashSet_Identity group in m_Selection_Groups)
        {
            group.Deserialize_GameObject_References();
        }
    }

    public virtual void On_Death_Remote(Identity identity, Identity attacker, bool silent)
    {
        Remove_From_Groups(identity);
    }

    public virtual void On_Ownership_Change_Remote(Ownership ownership)
    {
        Remove_From_Groups(ownership.GetComponent<Identity>());
    }

    public virtual void Remove_From_Groups(Identity identity)
    {
        foreach (SerializableHashSet_Identity group in m_Selection_Groups)
        {
            group.Remove(identity);
        }
    }

    public virtual void SelectUnitGroup(int index, bool set)
    {
        // Out-of-range indices are ignored, so the method returns without changing anything.
        if (index < 0 || index >= m_Selection_Groups.Length)
        {
            return;
        }

        UnitSelection unitSelection = SuperMap_Controller.Get(SuperMap_Selector.Get_Active_SuperMap()).Get_UnitSelection();

        if (set)
        {

            // Unsubscribe from all units in this group.
            foreach (Identity identity in m_Selection_Groups[index])
            {
                // Subscriptions are dropped before Clear, while the old members can still be
                // enumerated.
                Unsubscribe(identity);
            }

            // Remove all units from this group.
            m_Selection_Groups[index].Clear();

            // Add all currently selected units to this group.
            foreach (Identity identity in unitSelection.Get_Selected_Controllable_Units())
            {
                // Remove from all other groups.
                for (int i = 0; i < m_Selection_Groups.Length; i++)
                {
                    // Remove returns true only for an actual member, so each removal drops exactly
                    // one subscription.
                    if (m_Selection_Groups[i].Remove(identity))
                    {
                        Unsubscribe(identity);
                    }
                }

                // Add to this group.
                if (m_Selection_Groups[index].Add(identity))
                {
                    Subscribe(identity);
                }
            }
            return;
        }

        // Recall path: with five units in the group, two on another super map and one disabled,
        // two units are passed on.
        SuperMap activeSuperMap = SuperMap_Selector.Get_Active_SuperMap();

        // Only select the active units of this group that live in the active Super Map.
        SerializableHashSet_Identity activeUnits = new SerializableHashSet_Identity();

        foreach (Identity identity in m_Selection_Groups[index])
        {
            if (identity.Get_SuperMap() == activeSuperMap && identity.isActiveAndEnabled)
            {
                activeUnits.Add(identity);
            }
        }

        // Honours the append key, so recalling a group with shift held adds it to the current
        // selection.
        unitSelection.Append_Or_Replace_Selection(activeUnits);
    }

    /// <summary>
    /// Registers this component's transform, whose On_Death_Remote and On_Ownership_Change_Remote
    /// then remove the unit from every group.
    /// </summary>
    protected virtual void Subscribe(Identity identity)
    {
        if (identity.TryGetComponent<Ownership>(out Ownership ownership))
        {
            ownership.Subscribe_On_Ownership_Change_Remote(transform);
        }
        if (identity.TryGetComponent<Health>(out Health health))
        {
            health.Subscribe_OnDeath(transform);
        }
    }

    protected virtual void Unsubscribe(Identity identity)
    {
        if (identity.TryGetComponent<Ownership>(out Ownership ownership))
        {
            ownership.Unsubscribe_On_Ownership_Change_Remote(transform);
        }
        if (identity.TryGetComponent<Health>(out Health health))
        {
            health.Unsubscribe_OnDeath(transform);
        }
    }
}
