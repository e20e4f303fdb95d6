/*
 * Ends the processing unit's life. A unit with Health is set to zero health, silently if
 * configured; a unit without Health has its parent destroyed through GUID_Manager. The point
 * finishes once the Identity compares equal to null.
 */
using UnityEngine;

/// <summary>
/// Destroys the entity processing this patrol point.
/// </summary>
public class Patrol_Point_Autodestroy : Patrol_Point
{
    [Tooltip("If true, the entities will be destroyed without spawning death prefabs and without playing a sound.")]
    [SerializeField, ReadOnly]
    protected bool m_Silent = false;



    public override void Action(Identity identity)
    {
        if (identity == null)
        {
            return;
        }
        
        if (identity.TryGetComponent<Health>(out Health health))
        {
            health.Set_Health(0, silent_death: m_Silent);
        }
        else
        {
            GUID_Manager.Destroy_Serialized(identity.transform.parent);
        }
        Trigger_Action_Start();
    }


    public override bool Is_Finished(Identity identity) => identity == null;
}
