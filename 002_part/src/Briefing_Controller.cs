/*
 * Loads the loading-screen scene to begin the selected level, or the main menu scene, when its two
 * handlers are invoked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Briefing_Controller : MonoBehaviour {
  protected const string m_Loading_Screen = "LoadingScreen";
  protected const string m_Main_Menu = "MainMenu";
  public virtual void Start_Level () {
    SceneManager.LoadScene (m_Loading_Screen);
  }
  public virtual void Main_Menu () {
    SceneManager.LoadScene (m_Main_Menu);
  }
}
