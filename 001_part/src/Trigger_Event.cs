using UnityEngine;

/// <summary>
/// The ancestor script for trigger events like Trigger_Event_GameStart.
/// When the event happens, its trigger action is performed.
/// </summary>
public abstract class Trigger_Event : Trigger
{
    [Tooltip("This trigger action is performed when the event happens.")]
    [SerializeField, ReadOnly]
    protected Serialized_Trigger_Action_Reference m_Trigger_Action;

    //--------------------------------------------------------------------------------------------

    /// <summary>
    /// Performs the assigned trigger action, with this event as its caller.
    /// </summary>
    protected virtual void Action()
    {
        if (m_Trigger_Action.Has())
        {
            m_Trigger_Action.Get().Action(gameObject);
        }
    }
}
