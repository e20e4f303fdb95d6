using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreen_Controller : MonoBehaviour {
  /// <summary>
  /// Jumps straight on to the level recorded by the level selection, so this scene is shown only
  /// while that level loads.
  /// </summary>
  protected virtual void Start () {
    // Don't do anything while the Unity Engine is deserializing.
    if ( SerializedMonoBehaviour.m_IsDeserializing ) {
      return;
    }

    SceneManager.LoadScene (Level_State.Get_Level_State ().Get_Level_Scene_Name ());
  }
}
