/*
 * Records which level and briefing scene were chosen and, once the level ends, its outcome and
 * statistics, on a component under Variables_Save so they last across scene loads. Select_Level
 * sets the scene names before play, Set_Level_State fills in the result afterwards, and the
 * getters read either back.
 */
using UnityEngine;

public class Level_State : JsonSerializedMonoBehaviour
{
    [SerializeField]
    protected string m_Level_Scene_Name = null;
    [SerializeField]
    protected string m_Briefing_Scene_Name = null;
    [SerializeField]
    [ReadOnly]
    protected bool m_Won;
    [SerializeField]
    [ReadOnly]
    protected string m_Victory_State_Description;
    [SerializeField]
    [ReadOnly]
    protected Statistics_Tracker_Data m_Statistics_Tracker_Data;
    /// <summary>
    /// Overwrites all three result fields together, so an earlier result is fully replaced.
    /// </summary>
    public virtual void Set_Level_State(bool won, string victory_state_description, Statistics_Tracker_Data statistics_tracker_data)
    {
        m_Won = won;
        m_Victory_State_Description = victory_state_description;
        m_Statistics_Tracker_Data = statistics_tracker_data;
    }
    public virtual bool Has_Won()
    {
        return m_Won;
    }
    public virtual string Get_Victory_State_Description()
    {
        return m_Victory_State_Description;
    }
    public virtual Statistics_Tracker_Data Get_Statistics_Tracker_Data()
    {
        return m_Statistics_Tracker_Data;
    }
    public virtual string Get_Level_Scene_Name()
    {
        return m_Level_Scene_Name;
    }
    public virtual string Get_Briefing_Scene_Name()
    {
        return m_Briefing_Scene_Name;
    }
    /// <summary>
    /// Leaves the previous won flag and statistics untouched, so they remain until Set_Level_State
    /// runs again.
    /// </summary>
    public virtual void Select_Level(string level_scene_name, string briefing_scene_name)
    {
        m_Level_Scene_Name = level_scene_name;
        m_Briefing_Scene_Name = briefing_scene_name;
    }
    public static Level_State Get_Level_State()
    {
        return Variables_Save.Get_Variables_Save().GetComponentInChildren<Level_State>();
    }
}
