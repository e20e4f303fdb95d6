/*
 * Click handler that quits the application through the shared exit helper.
 */
using UnityEngine;
using UnityEngine.UI;

internal class Exit_Button : MonoBehaviour {
  public virtual void On_Click () {
    Exit_Program_Controller.Exit_Program ();
  }
}
