/*
 * Lets the player click or drag on the minimap to move the camera. OnMouseMove stores the pointer
 * as an offset from the minimap rectangle's lower-left corner together with the rectangle's size.
 * Use_Cursor tests that offset against the size and records the result in m_IsActive. OnMouse,
 * called while the left button is held, turns the offset into a viewport fraction and moves the
 * active map's camera there. Setter runs OnMouseMove and OnMouse before Use_Cursor, so OnMouse
 * sees m_IsActive from the previous frame.
 */
using SuperTiled2Unity;
using UnityEngine;
using UnityEngine.Assertions; // Needed for children.
using UnityEngine.UI;



public class Cursor_Minimap : Cursor_Implementation
{
    /// <summary>
    /// Camera found under the minimap display, used to map viewport fractions to world positions.
    /// </summary>
    protected Camera m_Camera;
    protected Minimap_Display m_Minimap_Display;
    protected RectTransform m_RectTransform;

    protected Vector3 m_Camera_Position, m_Camera_Size;
    /// <summary>
    /// Reused GetWorldCorners buffer: index 0 is bottom-left and 2 is top-right.
    /// </summary>
    protected Vector3[] m_World_Corners = new Vector3[4];
    protected bool m_IsActive;

    public override void Init(SuperMap superMap)
    {
        base.Init(superMap);
        // The true argument also finds the display while it is inactive.
        m_Minimap_Display = Object.FindObjectOfType<Minimap_Display>(true);
        m_RectTransform = m_Minimap_Display.GetComponent<RectTransform>();
        m_Camera = m_RectTransform.GetComponentInChildren<Camera>(true);
    }

    public override void OnMouseMove(Vector2 cursor_position)
    {
        if (!m_Minimap_Display.Is_Minimap_Active())
        {
            return;
        }
        // Converts the mouse to a position relative to the minimap's lower-left corner.
        m_RectTransform.GetWorldCorners(m_World_Corners);
        RectTransformUtility.ScreenPointToWorldPointInRectangle(m_RectTransform, Input.mousePosition, null, out m_Camera_Position);
        m_Camera_Position -= m_World_Corners[0];
        m_Camera_Size = m_World_Corners[2] - m_World_Corners[0];
    }

    public override (Texture2D texture_2d, ClickCallback? callback_nullable)? Use_Cursor(Vector2 cursor_position, Identity identity, Collider2D collider)
    {
        // Example: with a 200 by 100 rectangle, an offset of (50, 25) is inside, while any
        // negative coordinate is outside.
        if (m_Minimap_Display.Is_Minimap_Active() &&
            0 <= m_Camera_Position.x && 0 <= m_Camera_Position.y && m_Camera_Position.x <= m_Camera_Size.x && m_Camera_Position.y <= m_Camera_Size.y) // Pixel inaccuracies, yay.
        {
            m_IsActive = true;
            return (m_Cursors_Static.m_Minimap_Locate, null);
        }
        m_IsActive = false;
        return null;
    }

    public override void OnMouse(Vector2 cursor_position)
    {
        if (!m_IsActive)
        {
            return;
        }
        // Example: an offset of (50, 25) in a 200 by 100 rectangle gives viewport (0.25, 0.25).
        Vector3 viewport_position = new Vector3(m_Camera_Position.x / m_Camera_Size.x, m_Camera_Position.y / m_Camera_Size.y, 0);
        Vector2 world_position = m_Camera.ViewportToWorldPoint(viewport_position);
        SuperMap_Controller superMap_Controller = SuperMap_Controller.Get(SuperMap_Selector.Get_Active_SuperMap());
        Camera_Controller camera_Controller = superMap_Controller.Get_Camera_Controller();
        camera_Controller.Move_Camera_To(world_position);
    }
}
