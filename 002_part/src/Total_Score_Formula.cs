/*
 * Computes a run's score from the level statistics and the chosen difficulty; a lost level scores
 * 0.
 */
using UnityEngine;

public static class Total_Score_Formula {
  public static Score Get_New_Total_Score () {
    var level_state = Level_State.Get_Level_State ();
    var level_name = level_state.Get_Level_Scene_Name ();
    
    if ( !level_state.Has_Won () ) {
      return new Score(level_name, 0);
    }

    var statistics = level_state.Get_Statistics_Tracker_Data ();

    // Half the difficulty's enum value plus 0.5, so 1 gives 1 and 2 gives 1.5.
    float difficulty_factor = (int)Game_Preferences.Get_Game_Preferences ().m_Difficulty / 2f + 0.5f;
    
    // Half a point per second left under 1200 seconds.
    float time_score = Mathf.Max( 0f, 1200 - statistics.m_GameTime ) / 2f;
    float military_score = 15 * (statistics.m_Units_Killed - statistics.m_Units_Lost);
    float economic_factor = statistics.m_Resources_Harvested / 350f;
    float economic_score = economic_factor * 15f;
    
    Debug.Log ( 
              "Time Score " + time_score +
              ", Military Score " + military_score +
              ", Economy score: " + economic_score
              );

    // For example, factor 1, 600 seconds, 10 kills, 4 lost and 700 harvested give 300 + 90 + 30 =
    // 420; negative totals clamp to 0.
    var score = (int)Mathf.Max (0f, 
                               difficulty_factor * (time_score + military_score + economic_score));
    return new Score(level_name, score);
  }
}
