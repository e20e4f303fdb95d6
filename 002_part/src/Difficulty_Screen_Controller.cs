/*
 * Button handlers record a chosen difficulty in the shared game preferences and then load the
 * briefing scene named by the level state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Difficulty_Screen_Controller : MonoBehaviour {
  public virtual void Start_Level_Easy () {
    Start_Level (Difficulty.Easy);
  }

  
  public virtual void Start_Level_Medium () {
    Start_Level (Difficulty.Medium);
  }

  
  public virtual void Start_Level_Hard () {
    Start_Level (Difficulty.Hard);
  }


  protected virtual void Start_Level( Difficulty difficulty) {
    // Set before the load so that scenes loaded afterwards read the new difficulty.
    Game_Preferences.Get_Game_Preferences ().m_Difficulty = difficulty;
    SceneManager.LoadScene( Level_State.Get_Level_State().Get_Briefing_Scene_Name () );
  }
}
