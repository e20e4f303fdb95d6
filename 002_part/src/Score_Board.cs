/*
 * Fills two parallel text columns with the current level's top eight scores, one line each. The
 * entry equal to this run's score is wrapped in rich-text colour tags. It needs a Score_Manager in
 * a parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score_Board : MonoBehaviour {

  [SerializeField]
  protected Color m_Color_Highlighted;

  [SerializeField]
  protected Text m_Text_Dates;

  [SerializeField]
  protected Text m_Text_Scores;

  protected const int m_Score_Count = 8;


  protected virtual void Start () {
    var text_dates  = string.Empty;
    var text_scores = string.Empty;

    var score_manager = GetComponentInParent<Score_Manager> ();
    Score current_score = score_manager.Get_Current_Score ();
    string begin_tag_color;
    string end_tag_color;
    foreach ( var score in score_manager.Get_Scores (m_Score_Count) ) {
      // Struct equality compares level, date and score, so only this run's own saved entry
      // matches; a lost run is never added, so it never matches.
      if ( score.Equals (current_score) ) {
        begin_tag_color = "<color=#" + ColorUtility.ToHtmlStringRGBA (m_Color_Highlighted) + ">";
        end_tag_color = "</color>";
      }
      else {
        begin_tag_color = string.Empty;
        end_tag_color   = string.Empty;
      }
      text_dates += begin_tag_color + score.Get_Date_Display () + end_tag_color + "\n";
      text_scores += begin_tag_color + score.m_Score.ToString () + end_tag_color + "\n";
    }

    m_Text_Dates.text = text_dates;
    m_Text_Scores.text = text_scores;
  }
}
