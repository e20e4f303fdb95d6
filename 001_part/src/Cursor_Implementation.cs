/*
 * Abstract base for cursor modes. Use_Cursor picks a texture and an optional click action for
 * whatever is under the cursor, while the mouse, GUI and menu hooks do nothing by default. Init
 * must run before use, because it fills the shared references from the scene and from the given
 * SuperMap's controller.
 */
using UnityEngine;
using SuperTiled2Unity;

public abstract class Cursor_Implementation
{
    public delegate void ClickCallback();
    protected Cursor_Textures m_Cursors_Static;
    protected Fog_Of_War_Manager_Logic m_Fog_Of_War_Manager_Logic;
    protected Hotkey_Preferences m_Hotkey_Preferences;
    protected UnitCommands m_Unit_Commands;
    protected UnitSelection m_Unit_Selection;

    /// <summary>
    /// The nullable tuple lets an implementation return no cursor at all, and callback_nullable may
    /// itself be null when a click should do nothing.
    /// </summary>
    public abstract (Texture2D texture_2d, ClickCallback callback_nullable)? Use_Cursor(Vector2 cursor_position, Identity identity, Collider2D collider); //Customized 'click' behavior depending on the cursor icon.

    public virtual void Init(SuperMap superMap)
    {
        m_Cursors_Static = Object.FindObjectOfType<Cursor_Textures>();
        m_Fog_Of_War_Manager_Logic = SuperMap_Controller.Get(superMap).Get_Fog_Of_War_Manager_Logic();
        m_Hotkey_Preferences = Hotkey_Preferences.Get_Hotkey_Preferences();
        m_Unit_Selection = SuperMap_Controller.Get(superMap).Get_UnitSelection();
        // Requires UnitCommands on the same object as the map's UnitSelection.
        m_Unit_Commands = m_Unit_Selection.GetComponent<UnitCommands>();
    }

    public virtual void Ingame_Menu_Opened() {}
    public virtual void OnDisable() {}
    public virtual void OnGUI() {}
    public virtual void OnMouseMove(Vector2 cursor_position) {}
    public virtual void OnMouse(Vector2 cursor_position) {}
    public virtual void OnMouseDown(Vector2 cursor_position) {}
    public virtual void OnMouseUp(Vector2 cursor_position) {}
    public virtual bool OnMouseDoubleClick(Identity identity) { return false; }

    protected virtual void ImpossibleAction() //Play 'Can't do that' sound if possible...
    {
        // The sound is chosen from the currently selected controllable units.
        Sound_Logic.Play_Impossibility_Sound(m_Unit_Selection.Get_Selected_Controllable_Units());
    }
}
