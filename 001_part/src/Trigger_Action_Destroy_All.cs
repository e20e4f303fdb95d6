/*
 * Destroys every entity of one faction on the SuperMap that contains this trigger. It scans all
 * Ownership components under that map, including inactive ones. Each match is killed through
 * Health where possible and otherwise removed by GUID_Manager.
 */
using SuperTiled2Unity;
using UnityEngine;

/// <summary>
/// Destroy all entities of a specific faction.
/// </summary>
public class Trigger_Action_Destroy_All : Trigger_Action
{
    [Tooltip("Units and buildings on this supermap of this faction will be destroyed.")]
    [SerializeField, ReadOnly]
    protected Ownership.Faction m_Owner;

    [Tooltip("If true, the entities will be destroyed without spawning death prefabs and without playing a sound.")]
    [SerializeField, ReadOnly]
    protected bool m_Silent = false;

    //--------------------------------------------------------------------------------------------

    public override void Action(GameObject caller)
    {
        //Use GetComponentInParent instead of m_SuperMap because this also works in simulation
        foreach (Ownership ownership in GetComponentInParent<SuperMap>().GetComponentsInChildren<Ownership>(true))
        {
            // Only owners carrying a SerializedGameObject with a GUID on the same object qualify.
            if (ownership != null && ownership.Get_Owner() == m_Owner && ownership.TryGetComponent(out SerializedGameObject serialized_game_object) && serialized_game_object.Get_GUID() != null)
            {
                // An entity whose Health reports it has not been spawned yet is left alone. An
                // entity without Health always passes.
                if (!ownership.TryGetComponent(out Health script) || script.Has_Been_Spawned())
                {
                    if (ownership.TryGetComponent(out Health health))
                    {
                        health.Set_Health(0, null, m_Silent);
                    }
                    else
                    {
                        // Removes the Ownership object's parent, not the object itself.
                        GUID_Manager.Destroy_Serialized(ownership.transform.parent);
                    }
                }
            }
        }
    }
}
