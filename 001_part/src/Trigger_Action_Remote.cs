/*
 * Fires every Trigger_Event_Remote in the scene whose id matches m_Remote_Action_Id. The matches
 * are collected once after a normal start or after deserialization, then called on each Action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This invokes all Trigger_Event_Remotes matching the specified id.
/// </summary>
public class Trigger_Action_Remote : Trigger_Action
{
    /// <summary>
    /// The value -1 disables the lookup, so the list stays as it was.
    /// </summary>
    [SerializeField, ReadOnly]
    protected int m_Remote_Action_Id;

    protected List<Trigger_Event_Remote> m_Trigger_Event_Remote = new List<Trigger_Event_Remote>();

    //--------------------------------------------------------------------------------------------

    protected override void Start_Serialized()
    {
        base.Start_Serialized();

        Find_Trigger_Event_Remote();
    }

    public override void Finalize_Deserialization()
    {
        base.Finalize_Deserialization();

        Find_Trigger_Event_Remote();
    }

    public override void Action(GameObject caller)
    {
        foreach (Trigger_Event_Remote trigger_event_remote in m_Trigger_Event_Remote)
        {
            trigger_event_remote.Remote_Event();
        }
    }
    
    /// <summary>
    /// Searches every SuperMap in this object's scene, including inactive children. With id 3 and
    /// matching remote events on two maps, both are collected and both fire.
    /// </summary>
    protected virtual void Find_Trigger_Event_Remote()
    {
        if (m_Remote_Action_Id == -1)
        {
            return;
        }

        // Clearing first stops a second lookup, such as after deserialization, from adding
        // duplicates.
        m_Trigger_Event_Remote.Clear();

        foreach (SuperTiled2Unity.SuperMap super_map in SuperMaps.Get_SuperMaps(gameObject.scene))
        {
            foreach (Trigger_Event_Remote trigger_event_remote in super_map.GetComponentsInChildren<Trigger_Event_Remote>(true))
            {
                if (trigger_event_remote.Get_Remote_Action_Id() == m_Remote_Action_Id)
                {
                    m_Trigger_Event_Remote.Add(trigger_event_remote);
                }
            }
        }

        // Throws if a valid id matches nothing, so the scene fails loudly at startup rather than
        // when the action runs.
        if (m_Trigger_Event_Remote.Count == 0)
        {
            throw new ArgumentException($"In scene {gameObject.scene.name}: Given Trigger_Action_Remote '{m_Remote_Action_Id}' doesn't match any Trigger_Event_Remote!");
        }
    }
}
