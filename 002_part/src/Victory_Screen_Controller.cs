/*
 * Drives the screen after a level. Start sets the victory or defeat label, shows the level state's
 * description and activates the matching button group. The handlers then go to the main menu, open
 * the savegame panel, replay through the briefing scene, or continue to the level map or quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Victory_Screen_Controller : MonoBehaviour {

  [SerializeField]
  protected Text m_Victory_State_Label;

  [SerializeField]
  protected Text m_Victory_State_Text;

  [SerializeField]
  protected GameObject m_Victory_Buttons;

  [SerializeField]
  protected GameObject m_Defeat_Buttons;

  protected const string m_Main_Menu = "MainMenu";

  protected Level_State  m_Level_State;


  protected virtual void Awake () {
    // Cached in Awake so that Start and every handler share one level state reference.
    m_Level_State = Level_State.Get_Level_State ();
  }


	protected virtual void Start () {
    bool has_won = m_Level_State.Has_Won();
    m_Victory_State_Label.text = (has_won)  ?  "VICTORY"
                                         :  "DEFEAT"   ;

    m_Victory_State_Text.text = m_Level_State.Get_Victory_State_Description();

    m_Victory_Buttons.SetActive (has_won);
    m_Defeat_Buttons.SetActive (!has_won);
  }


  public virtual void Menu () {
    SceneManager.LoadScene( m_Main_Menu );
  }


  public virtual void Load () {
    // Throws if there is no LoadSavegameMenuController in the scene. The panel is inactive until
    // it is opened here.
    GameObject.FindObjectOfType<LoadSavegameMenuController > (true).gameObject.SetActive (true);
  }
  
  
	public virtual void Restart () {
    // Replays by going back through the briefing recorded for the current level, so difficulty can
    // be chosen again.
    SceneManager.LoadScene( m_Level_State.Get_Briefing_Scene_Name() );
	}


	public virtual void Next () {
    // Return to the level selection if there is one
    var level_selection_state = Level_Selection_State.Get_Level_Selection_State ();
    // An empty level selection scene name means there is no map to return to.
    if ( level_selection_state.m_Level_Selection_Scene_Name != "" ) {
      SceneManager.LoadScene( level_selection_state.m_Level_Selection_Scene_Name );
      return;
    }
    
    // Otherwise exit the game.
    Exit_Program_Controller.Exit_Program ();
	}
}
