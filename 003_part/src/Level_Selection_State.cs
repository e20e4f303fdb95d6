/*
 * Keeps the level selection scene name on a component beneath the persistent Variables_Save
 * object.
 */
using UnityEngine;

public class Level_Selection_State : JsonSerializedMonoBehaviour
{
    [Tooltip("Scene name of the level selection screen of the current campaign state.")]
    [ReadOnly]
    public string m_Level_Selection_Scene_Name;
    /// <summary>
    /// Fails if Variables_Save was never created.
    /// </summary>
    public static Level_Selection_State Get_Level_Selection_State()
    {
        return Variables_Save.Get_Variables_Save().GetComponentInChildren<Level_Selection_State>();
    }
}
