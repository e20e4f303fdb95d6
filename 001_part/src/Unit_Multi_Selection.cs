/*
 * Implements drag-box selection. Mouse down stores the anchor in world coordinates, mouse moves
 * grow a Bounds between the anchor and the cursor, OnGUI draws the box in screen space, and mouse
 * up selects entities if the drag was long enough. Storing world points keeps the box fixed to the
 * map while the camera scrolls or zooms. Only identities on the same SuperMap as this component's
 * parent are selected.
 */
using System.Collections.Generic;
using SuperTiled2Unity;
using UnityEngine;

public class Unit_Multi_Selection : MonoBehaviour
{
    [Tooltip("Cached world coordinate bounds.")]
    protected Bounds m_Bounds = new Bounds(new Vector2(), new Vector2());
    protected Color m_Color = new Color(0.8f, 0.8f, 0.95f, 0.25f);
    protected Color m_Color_Border = new Color(0.8f, 0.8f, 0.95f);
    protected int m_Border_Size = 2;
    protected bool m_Is_Selecting;
    [Tooltip("These are world coordinates, so that one can scroll and zoom while selecting.")]
    protected Vector2 m_Mouse_Position1;
    [Tooltip("These are world coordinates, so that one can scroll and zoom while selecting.")]
    protected Vector2 m_Mouse_Position2;
    [Tooltip("If the mouse moved that many pixels between consecutive clicks, it's considered multiselection of units.")]
    protected float m_Minimum_Distance = 25;

    protected UnitSelection m_Unit_Selection;
    protected Camera m_Camera_Main;
    protected SuperMap m_SuperMap;

    protected virtual void Awake()
    {
        m_Camera_Main = Camera.main;
        m_Unit_Selection = GetComponent<UnitSelection>();
        m_SuperMap = GetComponentInParent<SuperMap>();
    }

    /// <summary>
    /// Ends a drag in progress, so OnGUI stops drawing the box after the component is re-enabled.
    /// </summary>
    protected virtual void OnDisable() => m_Is_Selecting = false;

    public virtual void OnMouseButtonDown(Vector2 cursor_position)
    {
        m_Is_Selecting = true;
        m_Mouse_Position1 = cursor_position;
        Update_Bounds(cursor_position);
    }

    public virtual bool OnMouseButtonUp(Vector2 cursor_position)
    {
        m_Is_Selecting = false;
        Update_Bounds(cursor_position);

        // Compares the anchor's screen position with the raw mouse pixels, not with
        // cursor_position. For example, an anchor at (100,100) and the mouse at (120,110) are
        // about 22.4 apart, which is under 25, so the action counts as a click and the method
        // returns false.
        if (Vector2.Distance(m_Camera_Main.WorldToScreenPoint(m_Mouse_Position1), Input.mousePosition) > m_Minimum_Distance)
        {
            Select_Units();
            return true;
        }

        return false;
    }

    public virtual void OnMouseMove(Vector2 cursor_position)
    {
        if (m_Is_Selecting) Update_Bounds(cursor_position);
    }

    protected virtual void Update_Bounds(Vector2 cursor_position)
    {
        m_Mouse_Position2 = cursor_position;
        // Starting from a zero-size box at the anchor and encapsulating the second point gives
        // correct min and max values whichever direction the drag goes.
        m_Bounds = new Bounds(m_Mouse_Position1, Vector3.zero);
        m_Bounds.Encapsulate(m_Mouse_Position2);
    }

    protected virtual void OnGUI()
    {
        if (!m_Is_Selecting) return;

        var rect = Utils.GetScreenRect(m_Camera_Main.WorldToScreenPoint(m_Mouse_Position1), m_Camera_Main.WorldToScreenPoint(m_Mouse_Position2));
        Utils.DrawScreenRect(rect, m_Color);
        Utils.DrawScreenRectBorder(rect, m_Border_Size, m_Color_Border);
    }

    protected virtual void Select_Units()
    {
        var list = new List<Identity>();

        foreach (var collider in Physics2D.OverlapBoxAll(m_Bounds.center, m_Bounds.size, 0, LayerNames.Get_LayerMask_All_Entities()))
            if (collider.TryGetComponent<Sprite_Logic>(out var sprite_logic) && sprite_logic.m_Identity.Get_SuperMap() == m_SuperMap)
                list.Add(sprite_logic.m_Identity);

        m_Unit_Selection.Append_Or_Replace_Selection(list);
    }
}
