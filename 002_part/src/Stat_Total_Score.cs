/// <summary>
/// Bar for this run's score relative to the level's earlier best, needing a Score_Manager in a
/// parent; after the base Start, the percentage text is replaced by the raw score.
/// </summary>
public class Stat_Total_Score : Stat_PercentBar {
  protected Score_Manager m_Score_Manager;
  
  
  protected virtual void Awake () {
    m_Score_Manager = GetComponentInParent<Score_Manager> ();
  }


  protected override void Start () {
    base.Start ();
    m_Text.text = m_Score_Manager.Get_Current_Score ().m_Score.ToString ();
  }


  protected override float Get_Value (Statistics_Tracker_Data data) {
    var max_score = (float)m_Score_Manager.Get_Current_Max_Score ();

    if ( max_score <= 0f ) {
      return 1f;
    }

    return m_Score_Manager.Get_Current_Score ().m_Score / max_score;
  }
}
