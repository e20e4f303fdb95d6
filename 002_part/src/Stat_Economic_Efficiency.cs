/*
 * Shows resources spent as a fraction of all resources available, and counts a zero total as full
 * efficiency.
 */
using UnityEngine;

public class Stat_Economic_Efficiency : Stat_PercentBar {
  protected override float Get_Value (Statistics_Tracker_Data data) {
    float resources = data.m_Resources_Harvested + data.m_Resources_Started_With;

    if ( resources == 0f ) {
      return 1f;
    }

    return data.m_Resources_Spent / resources;
  }
}
