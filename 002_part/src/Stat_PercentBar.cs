/*
 * Base for statistic bars. Subclasses compute a ratio from the level's statistics, and Start caps
 * it at 1, shows it as a rounded percentage and uses it as the image fill amount.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class Stat_PercentBar : MonoBehaviour {

  [SerializeField]
  protected Text  m_Text;

  [SerializeField]
  protected Image m_Image;


  protected abstract float Get_Value (Statistics_Tracker_Data data);

  protected virtual void Start () {
    var level_state = Level_State.Get_Level_State ();
    var data = level_state.Get_Statistics_Tracker_Data ();
    
    const int to_100_percent = 100;
    const float cap = 1f;
    
    var value = Mathf.Min ( cap, Get_Value ( data ) );
    
    m_Text.text = Mathf.Round (to_100_percent * value).ToString() + "%";
    m_Image.fillAmount = value;
  }
}
