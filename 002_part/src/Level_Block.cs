/*
 * Represents one country on the level map. A non-empty level scene name makes the block active,
 * which enables its Button and gives it the active colour; otherwise the owner faction picks the
 * EAO, WWA or neutral colour. The block refreshes at Start and on every inspector edit. The
 * selection controller moves each block under a foreground layer. A click records the level and
 * briefing names in the shared level state and then loads the briefing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Level_Block : MonoBehaviour {
  [SerializeField]
  [Tooltip("Color of countries that are not conquered by EAO nor WWA.")]
  protected Color m_Color_Neutral;

  [SerializeField]
  [Tooltip("Color of countries that WWA has conquered and that are not active.")]
  protected Color m_Color_WWA;

  [SerializeField]
  [Tooltip("Color of maps that have been conquered by EAO and that are not active.")]
  protected Color m_Color_EAO;

  [SerializeField]
  [Tooltip("These are the only selectable levels. They will progress the storyline if won.")]
  protected Color m_Color_Active;
  
  [SerializeField]
  [Tooltip("The player must have completed a level with exactly this ID for this level block to show up as the next level.")]
  protected Ownership.Faction m_Owner;
  
  [SerializeField]
  [Tooltip("This briefing room scene will be loaded when this country has been selected.")]
  protected string m_Briefing_Scene_Name;
  
  [SerializeField]
  [Tooltip("This level scene will be loaded when this country has been selected.")]
  protected string m_Level_Scene_Name;


  protected virtual void Start () {
    Update_Block ();
  }


  public virtual void OnValidate () {
    Update_Block ();
  }


  protected virtual void Update_Block () {
    GetComponent<Button>().enabled = m_Level_Scene_Name != "";
    // Activity wins over ownership: a WWA-owned block with a level scene name set is shown in the
    // active colour.
    GetComponent<Image>().color = m_Level_Scene_Name != ""   ?   m_Color_Active
                                : m_Owner == Ownership.Faction.Empire_Ascending_Order ? m_Color_EAO
                                : m_Owner == Ownership.Faction.West_World_Alliance ? m_Color_WWA
                                : m_Color_Neutral;
  }


  /// <summary>
  /// Active blocks go under the second foreground and owned inactive blocks under the first, while
  /// neutral inactive blocks keep their current parent.
  /// </summary>
  public virtual void Update_Block_Hierarchy ( GameObject foreground_1, GameObject foreground_2 ) {
    if (m_Level_Scene_Name != "") {
      transform.SetParent (foreground_2.transform);
    }
    else  if (m_Owner != Ownership.Faction.Neutral_Player) {
      transform.SetParent (foreground_1.transform);
    }
  }


  public virtual void PlayLevel () {
    // Recorded before the load so that the loading screen can later read the level scene name from
    // the level state.
    Level_State.Get_Level_State ().Select_Level (m_Level_Scene_Name, m_Briefing_Scene_Name);
    SceneManager.LoadScene (m_Briefing_Scene_Name);
  }
}
