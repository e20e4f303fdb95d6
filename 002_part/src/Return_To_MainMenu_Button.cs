/*
 * Closes the in-game menus, then loads whichever scene name is set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Return_To_MainMenu_Button : MonoBehaviour {
  
  [SerializeField]
  protected string m_SceneName;


  public virtual void OnClick () {
    IngameMenuController.Close_Menus ();
    SceneManager.LoadScene (m_SceneName);
  }
}
