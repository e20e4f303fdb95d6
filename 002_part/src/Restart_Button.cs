/*
 * Closes the in-game menus, then loads the loading screen, which loads the level scene recorded in
 * the level state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
internal class Restart_Button : MonoBehaviour {
  protected const string m_Loading_Screen = "LoadingScreen";

  public virtual void On_Click () {
    IngameMenuController.Close_Menus ();
    SceneManager.LoadScene (m_Loading_Screen);
  }
}
