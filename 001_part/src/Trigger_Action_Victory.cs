using UnityEngine;

/// <summary>
/// Let this make your faction win.
/// When this is triggered, the victory manager will display the victory.
/// </summary>
public class Trigger_Action_Victory : Trigger_Action_GameEnd
{
    [Tooltip("This level selection scene will be loaded when the player goes on after the victory screen.")]
    [SerializeField, ReadOnly]
    protected string m_Scene_Name_Level_Selection = null;

    [Tooltip("This text will appear in the victory screen.")]
    [SerializeField, ReadOnly]
    protected string m_Victory_Text = null;

    //--------------------------------------------------------------------------------------------

    public override void Action(GameObject caller)
    {
        FindObjectOfType<Victory_Manager>().Set_Victory(m_Scene_Name_Level_Selection, m_Scene_Name_Video, m_Victory_Text);
    }
}
