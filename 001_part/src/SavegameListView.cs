using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the savegame list each time it is shown, tracks the single selection, and turns a second
/// click on the same item within 0.5 s into a Save or a Load.
/// </summary>
public class SavegameListView : MonoBehaviour
{ // MonoBehaviour
    protected const string                          m_Date_Format                     = "yyyy-MM-dd";
    /// <summary>
    /// "HH" is the 24-hour clock, so 14:05 is shown as 14:05.
    /// </summary>
    protected const string                          m_Time_Format                     = "HH:mm";
    protected const float                           m_Double_Click_Duration           = 0.5F;
    [SerializeField]
    protected GameObject                            m_SavegameListItemPrefab          = null;

    protected string                                m_Selected_Path_Prefix;
    protected string                                m_Selected_Title;
    protected float                                 m_Last_Click_Time;

    protected Color                                 m_Color_Selected                  = Color.yellow;
    protected Color                                 m_Color_Unselected                = Color.green;
    protected SavegameSelectionDependentButton[]    m_SavegameSelectionDependentButtons;
    protected GridLayoutGroup                       m_GridLayoutGroup;
    protected LoadSavegameMenuController            m_LoadSavegameMenuController;
    protected SaveGameButton                        m_SaveGameButton;
    protected SavegameListPlaceholder               m_SavegameListPlaceholder;
    protected SavegamePreview                       m_SavegamePreview;
    protected Scrollbar                             m_Scrollbar;
    protected Text                                  m_SelectedText;
    protected InputField                            m_InputField;

///////////
// AWAKE //

    protected virtual void Awake()
    { // Awake

        Transform parent                            = transform.parent;
        // Passing true also collects buttons that are inactive right now, so they can be enabled
        // when a savegame is selected.
        m_SavegameSelectionDependentButtons         = parent.GetComponentsInChildren<SavegameSelectionDependentButton>(true);
        m_GridLayoutGroup                           = GetComponentInChildren<GridLayoutGroup>();
        m_SavegameListPlaceholder                   = GetComponentInChildren<SavegameListPlaceholder>(true);
        m_LoadSavegameMenuController                = GetComponentInParent<LoadSavegameMenuController>();
        // Searches the whole root; Is_Save_Dialog then decides by whether the button found is
        // active.
        m_SaveGameButton                            = transform.root.GetComponentInChildren<SaveGameButton>(true);
        m_SavegamePreview                           = parent.GetComponentInChildren<SavegamePreview>();
        m_Scrollbar                                 = parent.GetComponentInChildren<Scrollbar>();
        // Stays null in the load menu, which has no SaveSavegameMenuController above it.
        m_InputField                                = GetComponentInParent<SaveSavegameMenuController>()?.GetComponentInChildren<InputField>(true);
    } // Awake

//////////////
// ENABLED/DISABLED

    // OnEnable //
    //////////////////////////////////////////////////////////
    protected virtual void
    OnEnable()
    { // OnEnable
      // List gets generated every time when shown.

        m_Selected_Path_Prefix  = "";
        // Zero means a click right after the menu opens cannot count as the second half of a
        // double click.
        m_Last_Click_Time       = 0;
        m_SelectedText          = null;
        // The old items are removed before new ones are built, so showing the menu again does not
        // list every savegame twice.
        Clear_List();
        Generate_List_Items();
    } // OnEnable

////////////
// CREATE //

    // Clear_List //
    /////////////////////////////////////////////////
    public virtual void
    Clear_List()
    { // Clear_List
      // First remove everything from the list.

        for (int i = m_GridLayoutGroup.transform.childCount - 1; i >= 0; --i)
            GUID_Manager.Destroy_Serialized(m_GridLayoutGroup.transform.GetChild(i));
    } // Clear_List

    // Generate_List_Items //
    ///////////////////////////////////////////////////////////////
    protected virtual void
    Generate_List_Items()
    { // Generate_List_Items
      // Create for each game save a item.

        // First set up list.
        var         savegames   = SavegameDescription.Get_Savegames();
        // Newest savegame first. The lambda captures the loop variable, and C# 5 and later give
        // each iteration its own copy, so each item selects its own savegame.
        foreach (var savegame_info in savegames .OrderByDescending(info => info.Value.Get_DateTimeOffset()))
        { // foreach

            // Create item.
            SerializedGameObject    list_item    = GUID_Manager.Instantiate_Serialized(m_SavegameListItemPrefab, m_GridLayoutGroup.transform.position, default, m_GridLayoutGroup.transform);
            Text                    text         = list_item.GetComponent<Text>();
            // Example: "2024-03-01 - 02:05 - Level - Title".
            text.text    = savegame_info.Value.Get_Date_Formatted(m_Date_Format) + " - " + savegame_info.Value.Get_Date_Formatted(m_Time_Format) + " - " + savegame_info.Value.level + " - " +  savegame_info.Value.title;
            text.color   = m_Color_Unselected;

            // Select item on click.
            list_item.GetComponent<Button>().onClick.AddListener(() => On_Click_Item(text, savegame_info.Key, savegame_info.Value));
        } // foreach

        // Before returning, show placeholder if list is empty.
        m_SavegameListPlaceholder.gameObject.SetActive(savegames.Count == 0);

        // Adapt size of list_panel
        m_GridLayoutGroup.GetComponent<RectTransform>().sizeDelta    = new Vector2(m_GridLayoutGroup.GetComponent<RectTransform>().sizeDelta.x, m_GridLayoutGroup.cellSize.y * savegames.Count);

        // Select first item.
        if (!Is_Save_Dialog())
            StartCoroutine(Select_First_Item());
    } // Generate_List_Items

    // Select_First_Item //
    ///////////////////////////////////////////////////////////
    protected virtual IEnumerator
    Select_First_Item()
    { // Select_First_Item
      // Do Select_First_Item after a frame, because of horizontal group component.

        yield return new WaitForEndOfFrame();

        // Destroyed items may still be counted as children until the end of the frame, so the
        // count can be greater than zero even for an empty list.
        if (m_GridLayoutGroup.transform.childCount == 0)
            yield break;

        Transform firstItem = m_GridLayoutGroup.transform.GetChild(0);
        if (firstItem != null)
            firstItem.GetComponent<Button>().onClick.Invoke();
    } // Select_First_Item

    // On_Click_Item //
    /////////////////////////////////////////////////////
    protected virtual void
    On_Click_Item(Text text, string path_prefix, SavegameDescription.Savegame_Info savegame_info)
    { // On_Click_Item
      // Remember path_prefix of gamesave selected.

        // If item was double clicked: Do action.
        bool doDoubleClick = m_Selected_Path_Prefix == path_prefix && Time.unscaledTime - m_Last_Click_Time < m_Double_Click_Duration;

        // The double-click test above uses the previous selection, so it has to run before these
        // fields are overwritten.
        m_Selected_Path_Prefix = path_prefix;
        m_Selected_Title       = savegame_info.title;
        m_Last_Click_Time      = Time.unscaledTime;

        // Display selected game save in input field.
        if (m_InputField != null)
            m_InputField.text = savegame_info.title;

        // Recolor selected entry.
        if (m_SelectedText != null)
            m_SelectedText.color = m_Color_Unselected;
        // Only the previously selected text is reset to unselected, so at most one item is ever
        // highlighted.
        text.color               = m_Color_Selected;
        m_SelectedText           = text;

        // Show savegame preview.
        m_SavegamePreview.On_Savegame_Selected(path_prefix, savegame_info);

        // Enable button(s) that may have been disabled because of empty selection.
        foreach (var savegameSelectionDependentButton in m_SavegameSelectionDependentButtons)
            savegameSelectionDependentButton.On_Savegame_Selected();

        // Update input field in save dialog, but only if move came from player.
        if (Is_Save_Dialog())
            m_SaveGameButton.On_Savegame_Selected(savegame_info.title);

        // Double click?
        if (doDoubleClick)
            On_Doubleclick_Item();
    } // On_Click_Item

    // On_Doubleclick_Item //
    ///////////////////////////////////////////////////////////
    protected virtual void
    On_Doubleclick_Item()
    { // On_Doubleclick_Item
      // Execute Save oder Load.

        if (Is_Save_Dialog())
            m_SaveGameButton.OnClick_Save();
        else
            m_LoadSavegameMenuController.OnClick_Load();
    } // On_Doubleclick_Item

////////////
// INPUT

    // Is_Save_Dialog //
    /////////////////////////////////////////////////////
    protected virtual bool
    Is_Save_Dialog()
    { // Is_Save_Dialog
      // Decide if this instance is part of save dialog.

        return m_SaveGameButton != null && m_SaveGameButton.gameObject.activeInHierarchy;
    } // Is_Save_Dialog

    // Get_Selected_Path_Prefix //
    ////////////////////////////////////////////////////////////
    public virtual string
    Get_Selected_Path_Prefix()
    { // Get_Selected_Path_Prefix

        // Holds "" until an item is clicked; callers treat "" as no selection.
        return m_Selected_Path_Prefix;
    } // Get_Selected_Path_Prefix

    // Get_Selected_Title //
    /////////////////////////////////////////////////////////
    public virtual string
    Get_Selected_Title()
    { // Get_Selected_Title

        return m_Selected_Title;
    } // Get_Selected_Title
} // SavegameListView
