/*
 * Keeps a high-score table in a JSON file in the user data directory. On Awake it loads the saved
 * list, computes this run's score and the level's best earlier score, and only on a win adds the
 * new score, trims the list and writes it back. Views read the current score, the earlier best and
 * a level's sorted scores, so Awake must run before their Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

public class Score_Manager : MonoBehaviour {
  protected const string m_Filename = "scores.json";
  protected const int m_Max_Scores_Saved = 8;

  [SerializeField]
  protected List<Score> m_Scores = new List<Score>();

  protected Score m_Current_Score;

  protected int   m_Current_Max_Score;


  protected virtual void Awake () {
    Try_Load_Scores ();

    m_Current_Score     = Total_Score_Formula.Get_New_Total_Score ();
    // Read before the new score is added, so this is the earlier best; with no scores it is 0 from
    // the default Score.
    m_Current_Max_Score = Get_Max_Score ();

    if ( Level_State.Get_Level_State ().Has_Won () ) {
      m_Scores.Add( m_Current_Score );
      Trim_Scores ();
      Try_Save_Scores ();
    }
  }


  protected virtual int Get_Max_Score () {
    return Get_Scores (1).FirstOrDefault ().m_Score;
  }


  /// <summary>
  /// Keeps each level's top eight; for example, eleven scores for one level and three for another
  /// leave eight and three.
  /// </summary>
  protected virtual void Trim_Scores () {
    // Group scores by level
    var levels = new Dictionary<string, List<Score>> ();
    foreach ( var score in m_Scores ) {
      if ( !levels.ContainsKey(  score.m_Level ) ) {
        levels[ score.m_Level ] = new List<Score> ();
      }

      levels[ score.m_Level ].Add (score);
    }

    // Keep the highest scores in each level
    m_Scores.Clear ();
    foreach ( var level_scores in levels ) {
      m_Scores.AddRange (
        level_scores.Value.OrderByDescending (o => o.m_Score).Take (m_Max_Scores_Saved)
      );
    }
  }


  protected virtual string Get_Path () {
    return Path.Combine (UserData_Directory.Get_UserData_Directory (), m_Filename);
  }


  protected virtual void Try_Save_Scores () {
    try {
      var filename = Get_Path ();
      var scores_json = JsonUtility.ToJson (this, prettyPrint: true);
      // A write failure is only logged, and the in-memory list still holds the new score for this
      // scene.
      File.WriteAllText (filename, scores_json);
      Debug.Log ("Saved scores to " + filename);
    }
    catch ( Exception e ) {
      Debug.LogError (e);
    }
  }


  protected virtual bool Try_Load_Scores () {
    if ( !File.Exists( Get_Path () ) ) {
      return false;
    }

    try {
      var scores_json = File.ReadAllText( Get_Path () );
      // Overwrites m_Scores in place; a read or parse error is logged and reported as false.
      JsonUtility.FromJsonOverwrite (scores_json, this);
      return true;
    }
    catch ( Exception e ) {
      Debug.LogError (e);
      return false;
    }
  }


  public virtual Score Get_Current_Score () {
    return m_Current_Score;
  }


  public virtual int Get_Current_Max_Score () {
    return m_Current_Max_Score;
  }


  public virtual IEnumerable<Score> Get_Scores (int max_scores) {
    var level_scene_name = Level_State.Get_Level_State ().Get_Level_Scene_Name ();
    // Filters by the level scene name currently held in the shared level state.
    return m_Scores.FindAll ( (Score score) => score.m_Level == level_scene_name )
                   .OrderByDescending (o => o.m_Score)
                   .Take (max_scores);
  }
}
