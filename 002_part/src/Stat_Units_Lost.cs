/*
 * Writes the number of units lost, taken from the level's statistics, into the Text on the same
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stat_Units_Lost : MonoBehaviour {
  protected virtual void Start () {
    var level_state = Level_State.Get_Level_State ();
    var statistics_data = level_state.Get_Statistics_Tracker_Data ();

    var text = GetComponent<Text> ();
    text.text = statistics_data.m_Units_Lost.ToString ();
  }
}
