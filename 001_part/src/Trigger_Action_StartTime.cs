/*
 * Starts the timer of the Trigger_Event_Time on the same object.
 */
using UnityEngine;
public class Trigger_Action_StartTime : Trigger_Action
{
    public override void Action(GameObject caller)
    {
        GetComponent<Trigger_Event_Time>().Start_Timer();
    }
}
