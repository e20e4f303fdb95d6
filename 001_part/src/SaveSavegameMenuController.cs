using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts the default title back into the input field every time the save menu is shown.
/// </summary>
public class SaveSavegameMenuController : MonoBehaviour
{ // MonoBehaviour

    protected const string m_Default_Title = "Untitled";

//////////////
// ON ENABLED/DISABLED

    // OnEnable //
    //////////////////////////////////////////////////////////
    protected virtual void
    OnEnable()
    { // OnEnable
      // When menu is enabled again we want the default name.

        GetComponentInChildren<InputField>().text = m_Default_Title;
    } // OnEnable
} // SaveSavegameMenuController
