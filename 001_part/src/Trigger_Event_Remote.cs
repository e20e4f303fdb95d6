/*
 * Trigger event that runs its action on a remote call and exposes an action id.
 */
using UnityEngine;

public class Trigger_Event_Remote : Trigger_Event
{
    /// <summary>
    /// Serialized but read-only in the inspector.
    /// </summary>
    [SerializeField, ReadOnly] protected int m_Remote_Action_Id;

    //--------------------------------------------------------------------------------

    public virtual int Get_Remote_Action_Id()
    {
        return m_Remote_Action_Id;
    }

    //--------------------------------------------------------------------------------

    public virtual void Remote_Event()
    {
        // Unlike the hacked computer trigger, this has no enabled check, so every call runs
        // Action.
        Action();
    }
}
