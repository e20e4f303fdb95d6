/*
 * Single shared quit point; Application.Quit is ignored while running inside the Unity editor.
 */
using UnityEngine;

public static class Exit_Program_Controller {
  public static void Exit_Program () {
    Application.Quit ();
  }
}
