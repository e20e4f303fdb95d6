/*
 * Opens or closes every listed door, depending on the single m_Open flag.
 */
using UnityEngine;

/// <summary>
/// This will open or close the specified doors.
/// </summary>
public class Trigger_Action_Door : Trigger_Action
{
    [Tooltip("The door will be either opened or closed.")]
    [SerializeField]
    protected bool m_Open = false;

    [Tooltip("These doors will be opened if the action is triggered.")]
    [SerializeField, ReadOnly]
    protected Serialized_GameObject_List m_Doors = null;

    //--------------------------------------------------------------------------------------------
    
    public override void Action(GameObject caller)
    {
        foreach (SerializedGameObject door in m_Doors)
        {
            if (door != null)
            {
                // Door_Logic is searched in children. Entries without it are silently skipped.
                Door_Logic door_logic = door.GetComponentInChildren<Door_Logic>();

                if (door_logic != null)
                {
                    // The same direction applies to all doors. Opening and closing sets of doors
                    // therefore needs two separate actions.
                    if (m_Open)
                    {
                        door_logic.Open_Door();
                    }
                    else
                    {
                        door_logic.Close_Door();
                    }
                }
            }
        }
    }
}
