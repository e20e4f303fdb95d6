/*
 * Click handler that loads the scene named in the inspector field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NewGameButton : MonoBehaviour {
  
  [SerializeField]
  protected string m_Next_Scene;
  
  
  public virtual void OnClick () {
    SceneManager.LoadScene( m_Next_Scene );
  }
}
