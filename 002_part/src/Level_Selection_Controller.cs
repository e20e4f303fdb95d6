/*
 * On start, asks every Level_Block in the scene to reparent itself under one of the two foreground
 * objects.
 */
using UnityEngine;

public class Level_Selection_Controller : MonoBehaviour {


  [SerializeField]
  protected GameObject m_Foreground1;
  
  [SerializeField]
  protected GameObject m_Foreground2;


  protected virtual void Start () {
    foreach ( var map in GameObject.FindObjectsOfType<Level_Block> () ) {
      map.Update_Block_Hierarchy (m_Foreground1, m_Foreground2);
    }
  }
}
