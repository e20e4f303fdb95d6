/*
 * Shows the game time rounded to whole seconds as hours, minutes and seconds; for example, 3725.6
 * becomes 01:02:06.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stat_GameTime : MonoBehaviour {
  protected virtual void Start () {
    var level_state = Level_State.Get_Level_State ();
    var data = level_state.Get_Statistics_Tracker_Data ();

    var text = GetComponent<Text> ();
    var time = System.TimeSpan.FromSeconds (Mathf.Round (data.m_GameTime));
    text.text = time.ToString (@"hh\:mm\:ss");
  }
}
