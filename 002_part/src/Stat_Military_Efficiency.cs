/*
 * Ratio of kills to 2.5 times losses; for example, 5 kills and 2 losses give 1.
 */
using UnityEngine;

public class Stat_Military_Efficiency : Stat_PercentBar {
  protected override float Get_Value (Statistics_Tracker_Data data) {
    if ( data.m_Units_Lost == 0 ) {
      return 1f;
    }
    return data.m_Units_Killed / (2.5f * data.m_Units_Lost);
  }
}
