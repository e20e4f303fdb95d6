/*
 * Base for trigger actions that a caller GameObject runs; in the editor it draws an icon named
 * after the concrete type.
 */
using UnityEngine;

[System.Serializable]
public class Serialized_Trigger_Action_Reference : SerializedComponentReference<Trigger_Action> { }


public abstract class Trigger_Action : Trigger
{
    public abstract void Action(GameObject caller);



    protected virtual void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Trigger_Actions/" + GetType().Name + ".png");
    }
}
