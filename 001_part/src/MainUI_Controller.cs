/*
 * Wraps its GameObject's active flag as a virtual visibility getter and setter that subclasses may
 * override.
 */
using UnityEngine;

public class MainUI_Controller : MonoBehaviour
{ // MonoBehaviour

    // Is_Visible //
    //////////////////////////////////
    public virtual bool
    Is_Visible()
    { // Is_Visible

        // activeSelf ignores parents, so this can be true while an inactive ancestor keeps the
        // object hidden.
        return gameObject.activeSelf;
    } // Is_Visible

    // Set_Visible //
    ////////////////////////////////////////////
    public virtual void
    Set_Visible(bool visible)
    { // Set_Visible

        gameObject.SetActive(visible);
    } // Set_Visible
} // MainUI_Controller
