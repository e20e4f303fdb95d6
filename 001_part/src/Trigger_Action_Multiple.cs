/*
 * Runs several trigger actions at once, each found on a listed object, and draws magenta gizmo
 * lines to them.
 */
using UnityEngine;

/// <summary>
/// Invokes multiple actions.
/// </summary>
public class Trigger_Action_Multiple : Trigger_Action
{
    [Tooltip("These trigger actions will be performed when this trigger action is performed.")]
    [SerializeField, ReadOnly]
    protected Serialized_GameObject_List m_Trigger_Actions = null;

    //--------------------------------------------------------------------------------------------
    
    public override void Action(GameObject caller)
    {
        foreach (SerializedGameObject game_object in m_Trigger_Actions)
        {
            // Only the object's own components are checked, not its children. If the object holds
            // several Trigger_Action components, TryGetComponent returns just one of them.
            if (game_object != null && game_object.TryGetComponent(out Trigger_Action action))
            {
                // This object is passed as caller. A listed Trigger_Action_Multiple then runs its
                // own list in turn.
                action.Action(gameObject);
            }
        }
    }

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();

        foreach (SerializedGameObject trigger_action in m_Trigger_Actions)
        {
            if (trigger_action != null)
            {
                Gizmos.color = Color.magenta;
                Gizmos.DrawLine(transform.position, trigger_action.transform.position);
            }
        }
    }
}
