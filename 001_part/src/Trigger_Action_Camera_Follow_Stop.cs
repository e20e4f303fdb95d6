/*
 * Ends the camera flight of a linked Trigger_Action_Camera_Follow_Start by disabling that camera,
 * which also restores zoom and a visible cursor.
 */
using UnityEngine;

/// <summary>
/// This trigger action will stop the camera started by Trigger_Action_Camera_Follow_Start.
/// </summary>
public class Trigger_Action_Camera_Follow_Stop : Trigger_Action
{
    [SerializeField, ReadOnly]
    protected Serialized_Trigger_Action_Camera_Follow_Start_Reference m_Trigger_Action_Camera_Follow_Start = null;
    
    //--------------------------------------------------------------------------------------------

    public override void Action(GameObject caller)
    {
        // Passing true shows the cursor again, whatever the start action's cursor setting was.
        m_Trigger_Action_Camera_Follow_Start.Get().Set_Camera_Enabled(false, true);
    }

    protected virtual void Set_Camera_Follow_Start(GameObject trigger_point)
    {
        // A null object, or one without the start component, clears the link.
        m_Trigger_Action_Camera_Follow_Start.Set(trigger_point != null ? trigger_point.GetComponent<Trigger_Action_Camera_Follow_Start>() : null);
    }

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();

        if (m_Trigger_Action_Camera_Follow_Start.Has())
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(transform.position, m_Trigger_Action_Camera_Follow_Start.Get().transform.position);
        }
    }
}
