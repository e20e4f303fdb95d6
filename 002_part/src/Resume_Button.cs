/*
 * Click handler that closes the in-game menus and does nothing else.
 */
using UnityEngine;

internal class Resume_Button : MonoBehaviour {
  public virtual void On_Click () {
    IngameMenuController.Close_Menus ();
  }
}
