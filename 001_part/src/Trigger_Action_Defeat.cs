using UnityEngine;

/// <summary>
/// Let this defeat your faction.
/// When this is triggered, the victory manager will display the defeat.
/// </summary>
public class Trigger_Action_Defeat : Trigger_Action_GameEnd
{
    [Tooltip("This text will appear in the victory screen.")]
    [SerializeField, ReadOnly]
    protected string m_Defeat_Text = null;
    
    //--------------------------------------------------------------------------------------------

    public override void Action(GameObject caller)
    {
        // Defeat is reported to the first Victory_Manager found, along with the optional outro
        // scene name and the text for the victory screen.
        FindObjectOfType<Victory_Manager>().Set_Defeat(m_Scene_Name_Video, m_Defeat_Text);
    }
}
