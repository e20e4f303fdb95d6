/*
 * Restores and shows the default cursor with the preferred cursor mode on start.
 */
using UnityEngine;

public class MenuCursor : MonoBehaviour {
  public virtual void Start () {
    Cursor.SetCursor (null, Vector2.zero, Video_Preferences.Get_Video_Preferences ().m_Cursor_Mode);
    Cursor.visible = true;
  }
}
