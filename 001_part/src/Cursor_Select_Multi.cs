using UnityEngine;
using SuperTiled2Unity;

/// <summary>
/// Box selection: a press in the game view starts a box at the cursor, and a drag of more than a
/// few pixels selects the units inside the box when the button is released. While it drags, its
/// cursor stands above all others, so the release gives no other order.
/// </summary>
public class Cursor_Select_Multi : Cursor_Implementation
{
    /// <summary>
    /// Unit_Multi_Selection's own threshold in screen pixels: a shorter drag is a click.
    /// </summary>
    protected const float m_Minimum_Distance = 25;

    protected Unit_Multi_Selection m_Unit_Multi_Selection;
    protected Camera m_Camera_Main;
    protected bool m_Is_Pressed;
    protected bool m_Is_Dragging;
    protected Vector2 m_Press_Screen_Position;

    public override void Init(SuperMap superMap)
    {
        base.Init(superMap);
        m_Unit_Multi_Selection = m_Unit_Selection.GetComponent<Unit_Multi_Selection>();
        m_Camera_Main = Camera.main;
    }

    public override (Texture2D, ClickCallback)? Use_Cursor(Vector2 cursor_position, Identity identity, Collider2D collider)
    {
        if (m_Is_Dragging)
        {
            return (m_Cursors_Static.m_Selectable, null);
        }
        return null;
    }

    public override void OnMouseMove(Vector2 cursor_position)
    {
        m_Unit_Multi_Selection.OnMouseMove(cursor_position);
    }

    /// <summary>
    /// Only the shown cursor hears the press, so the press is read here, where every cursor hears
    /// the held button. A box starts only in the game view, not over the side panel.
    /// </summary>
    public override void OnMouse(Vector2 cursor_position)
    {
        if (Input.GetMouseButtonDown(0) && m_Camera_Main.pixelRect.Contains(Input.mousePosition))
        {
            m_Is_Pressed = true;
            m_Press_Screen_Position = Input.mousePosition;
            m_Unit_Multi_Selection.OnMouseButtonDown(cursor_position);
        }
        else if (m_Is_Pressed && Vector2.Distance(m_Press_Screen_Position, Input.mousePosition) > m_Minimum_Distance)
        {
            m_Is_Dragging = true;
        }
    }

    public override void OnMouseUp(Vector2 cursor_position)
    {
        if (m_Is_Pressed)
        {
            m_Unit_Multi_Selection.OnMouseButtonUp(cursor_position);
        }
        Cancel();
    }

    public override void Ingame_Menu_Opened()
    {
        Cancel();
        // Switching the box selection off and on drops its unfinished box without selecting.
        m_Unit_Multi_Selection.enabled = false;
        m_Unit_Multi_Selection.enabled = true;
    }

    public override void OnDisable()
    {
        Cancel();
    }

    protected virtual void Cancel()
    {
        m_Is_Pressed = false;
        m_Is_Dragging = false;
    }
}
