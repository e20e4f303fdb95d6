/*
 * Hides the cursor, then loads the configured next scene when Escape is pressed or when the public
 * Switch_Scene is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScreen_Controller : MonoBehaviour {

  [SerializeField]
  protected string m_Next_Scene_Name;

	protected virtual void Start () {
    Cursor.visible = false;
	}
  
	protected virtual void LateUpdate () {
    if ( Input.GetKeyDown (KeyCode.Escape) ) {
      Switch_Scene ();
    }
	}
  
	public void Switch_Scene () {
  	SceneManager.LoadScene (m_Next_Scene_Name);
  }
}
