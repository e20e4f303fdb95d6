/*
 * Shows a screenshot and a text summary of the savegame picked in the list: mission, date,
 * difficulty and an optional note. Awake creates one texture, which is reused for every selection
 * by loading the screenshot file into it and destroyed in OnDestroy. OnEnable hides the image and
 * clears the text until SavegameListView reports a selection.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SavegamePreview : MonoBehaviour
{ // MonoBehaviour

    protected AspectRatioFitter m_AspectRatioFitter;
    protected RawImage          m_RawImage;
    protected Text              m_Text;
    protected Texture2D         m_Texture2D;

///////////
// AWAKE //

    protected virtual void Awake()
    { // Awake

        // LoadImage later resizes this texture to the screenshot's dimensions, so 64×64 is only
        // the starting size.
        m_Texture2D                            = new Texture2D(64, 64);
        m_Texture2D.hideFlags                  = HideFlags.HideAndDontSave; // Hide from hierarchy, do not save or unload it.
        m_AspectRatioFitter                    = GetComponentInChildren<AspectRatioFitter>();
        m_RawImage                             = GetComponentInChildren<RawImage>();
        m_RawImage.texture                     = m_Texture2D;
        m_Text                                 = GetComponentInChildren<Text>();
    } // Awake

//////////////
// ENABLED/DISABLED

    // OnEnable //
    /////////////////////////////////////////////////////////
    protected virtual void
    OnEnable()
    { // OnEnable

        m_RawImage.enabled     = false;
        m_Text.text            = "";
    } // OnEnable

///////////
// DESTROY

    // OnDestroy //
    ///////////////////////////////////////////////////////
    protected virtual void
    OnDestroy()
    { // OnDestroy

        // HideAndDontSave keeps the texture from being unloaded automatically, so it must be
        // destroyed here.
        Destroy(m_Texture2D);
    } // OnDestroy

////////////////
// EVENT DISPATCHER

    // On_Savegame_Selected //
    /////////////////////////////////////////////////////////////////////////
    public virtual void
    On_Savegame_Selected(string path_prefix, SavegameDescription.Savegame_Info savegame_Info)
    { // On_Savegame_Selected

        string screenshotPath   = SavegameController.Get_Screenshot_Filename(path_prefix);
        // The image is shown only if the file exists and decodes; a missing file skips LoadImage.
        // The aspect ratio below uses the texture's current size either way, so a 320×180
        // screenshot gives 1.78.
        m_RawImage.enabled      = File.Exists(screenshotPath) && m_Texture2D.LoadImage(File.ReadAllBytes(screenshotPath));

        // Size
        m_AspectRatioFitter.aspectRatio   = (float)m_Texture2D.width / m_Texture2D.height;
        // The tab separates label and value on each row; "f" is the .NET full date pattern with
        // short time.
        m_Text.text                       = "Mission:\t" + savegame_Info.level +
                                            "\nDate:\t" + savegame_Info.Get_Date_Formatted("f") +
                                            "\nDifficulty:\t" + savegame_Info.difficulty.ToString();
        // An empty title adds no note row.
        if (savegame_Info.title != "")
            m_Text.text    += "\nNote: \t" + savegame_Info.title;
    } // On_Savegame_Selected
} // SavegamePreview
