/*
 * Kills or removes each listed entity. An entity with a Health component dies through Health, so
 * death handling follows its usual path; any other entity is removed directly by GUID_Manager.
 */
using UnityEngine;

/// <summary>
/// Destroy one or multiple specified entities.
/// </summary>
public class Trigger_Action_Destroy : Trigger_Action
{
    [Tooltip("These entities will be destroyed when the action is triggered.")]
    [SerializeField, ReadOnly]
    protected Serialized_GameObject_List m_Destruction_Targets = null;

    [Tooltip("If true, the entities will be destroyed without spawning death prefabs and without playing a sound.")]
    [SerializeField, ReadOnly]
    protected bool m_Silent = false;
    
    //--------------------------------------------------------------------------------------------

    public override void Action(GameObject caller)
    {
        foreach (SerializedGameObject reference in m_Destruction_Targets)
        {
            // Entries without a GUID are skipped, so they are neither killed nor removed.
            if (reference != null && reference.Get_GUID() != null)
            {
                // The search includes inactive children, so disabled units are killed too.
                Health health = reference.GetComponentInChildren<Health>(true);
                if (health != null)
                {
                    // Zero health with no source; m_Silent suppresses death prefabs and sound.
                    health.Set_Health(0, null, m_Silent);
                }
                else
                {
                    GUID_Manager.Destroy_Serialized(reference);
                }
            }
        }
    }

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();

        foreach (SerializedGameObject reference in m_Destruction_Targets)
        {
            // Unlike Action, this loop does not check GUIDs, so it also draws lines to entries
            // without one.
            if (reference != null)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawLine(transform.position, reference.transform.position);
            }
        }
    }
}
