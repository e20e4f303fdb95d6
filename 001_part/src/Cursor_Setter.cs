// ReSharper disable RedundantUsingDirective
using System;
using System.Collections.Generic;
using SuperTiled2Unity;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Picks one cursor per frame by asking each cursor class in list order; the first that returns a
/// texture wins, so the order of m_Cursor_Classes is the priority order.
/// </summary>
public class Cursor_Setter : JsonSerializedMonoBehaviour
{
    [Tooltip("We have to cache this property, because switching the window can reset Cursor.visible.")]
    [SerializeField, ReadOnly] protected bool m_Visible = true;

    /// <summary>
    /// Two releases count as a double click when they are under 0.5 seconds apart in unscaled time
    /// and at most 25 screen pixels apart.
    /// </summary>
    protected const float m_Double_Click_Duration = 0.5f;
    protected const float m_Maximum_Distance = 25;
    protected float m_Last_Click_Time;
    protected Vector2 m_Mouse_Position_First_Click;

    [NonSerialized]
    protected static Texture2D m_Last_Cursor;

     // Currently processing same textures over and over leads to console spam by Unity.
    protected List<Cursor_Implementation> m_Cursor_Classes = new List<Cursor_Implementation>() // Downside: easy to forget to add new custom cursor classes here.
    {
        new Cursor_Select_Multi(),
        new Cursor_Pan(),
        new Cursor_Minimap(),
        new Cursor_Attack(),
        new Cursor_Convert(),
        new Cursor_Repair(),
        new Cursor_Deliver(),
        new Cursor_Transport(),
        new Cursor_Harvest(),
        new Cursor_SuperMap_Exit(),
        new Cursor_Hack_Computer(),
        new Cursor_Select(),
        new Cursor_Move(),
        new Cursor_Default()
    };



    protected Camera m_Camera_Main;
    protected Video_Preferences m_Video_Preferences;

    protected virtual void Awake()
    {
        m_Camera_Main = Camera.main;
        m_Video_Preferences = Video_Preferences.Get_Video_Preferences();
    }

    protected override void Start()
    {
        SuperMap superMap = GetComponentInParent<SuperMap>();
        foreach (Cursor_Implementation Cursor_Class in m_Cursor_Classes)
        {
            Cursor_Class.Init(superMap);
        }
    }

    protected virtual void LateUpdate()
    {
        if (m_IsDeserializing)
        {
            return;
        }
        bool menu_active = IngameMenuController.Is_Menu_Active();
        // The menu forces the OS cursor visible even while the game cursor is hidden.
        Cursor.visible = m_Visible || menu_active;
        if (!m_Visible) // Make sure to change Cursor Mode when mouse is hidden or "invisible".
        {
            return;
        }
        if (menu_active || SavegameController.Is_Saving()) // Make sure EventSystem has priority and also maintain original OS cursor while saving.
        {
            Cursor.SetCursor(null, Vector2.zero, Video_Preferences.Get_Video_Preferences().m_Cursor_Mode);
            m_Last_Cursor = null;
            return;
        }

        // Every cursor class gets move and held-button events before any of them is asked for a
        // texture, so state such as the minimap position is current when Use_Cursor runs.
        Vector2 cursor_position = (Vector2)m_Camera_Main.ScreenToWorldPoint(Input.mousePosition);
        foreach (Cursor_Implementation Cursor_Class in m_Cursor_Classes)
        {
            Cursor_Class.OnMouseMove(cursor_position);
            if (Input.GetMouseButton(0))
            {
                Cursor_Class.OnMouse(cursor_position);
            }
        }

        // A zero direction makes this a point query at the cursor position.
        RaycastHit2D raycast_hit = Physics2D.Raycast(cursor_position, //Linecast cannot do this.
            Vector2.zero, float.PositiveInfinity, LayerNames.Get_LayerMask_Clickable());
        Identity identity = raycast_hit.collider != null && raycast_hit.collider.TryGetComponent<Sprite_Logic>(out Sprite_Logic sprite_logic) ? sprite_logic.m_Identity : null;
        bool is_double_click = false;
        if (Input.GetMouseButtonUp(0))
        {
            // Both values are updated on every release, so a third quick click pairs with the
            // second as another double click.
            is_double_click = Vector2.Distance(m_Mouse_Position_First_Click, Input.mousePosition) <= m_Maximum_Distance &&
                (Time.unscaledTime - m_Last_Click_Time) < m_Double_Click_Duration;
            m_Mouse_Position_First_Click = Input.mousePosition;
            m_Last_Click_Time = Time.unscaledTime;

            if (is_double_click)
            {
                // A double click is offered to each class in order until one handles it; the
                // single-click callback below is then skipped for that release.
                foreach (Cursor_Implementation Cursor_Class in m_Cursor_Classes)
                {
                    if (Cursor_Class.OnMouseDoubleClick(identity))
                    {
                        break;
                    }
                }
            }
        }
        foreach (Cursor_Implementation Cursor_Class in m_Cursor_Classes)
        {
            (Texture2D texture_2d, Cursor_Implementation.ClickCallback? callback_nullable)? tuple = Cursor_Class.Use_Cursor(cursor_position, identity, raycast_hit.collider);
            if (tuple.HasValue)
            {
                Set_Texture(tuple.Value.texture_2d);
                if (Input.GetMouseButtonDown(0))
                {
                    Cursor_Class.OnMouseDown(cursor_position);
                }
                // The command runs on release, not on press; the break only ends the search, as
                // the first match always ends it.
                if (Input.GetMouseButtonUp(0) && !is_double_click)
                {
                    tuple.Value.callback_nullable?.Invoke(); // Intentionally not inside OnMouseDown, because the unit that is supposed
                    //to execute the action execute might have been destroyed in the meantime AND because it feels better ergonomically.
                    break;
                }
                break;
            }
        }
        // OnMouseUp goes to every class, whichever one supplied the cursor.
        foreach (Cursor_Implementation Cursor_Class in m_Cursor_Classes)
        {
            if (Input.GetMouseButtonUp(0))
            {
                Cursor_Class.OnMouseUp(cursor_position);
            }
        }
    }

    protected virtual void Ingame_Menu_Opened() // That stuff needs to cancel if IngameMenu opens.
    {
        foreach (Cursor_Implementation Cursor_Class in m_Cursor_Classes)
        {
            Cursor_Class.Ingame_Menu_Opened();
        }
    }

    // No Update_Cursor because we just do it in LateUpdate().

    protected virtual void OnDisable()
    {
        foreach (Cursor_Implementation Cursor_Class in m_Cursor_Classes)
        {
            Cursor_Class.OnDisable();
        }
    }

    protected virtual void OnGUI()
    {
        foreach (Cursor_Implementation Cursor_Class in m_Cursor_Classes)
        {
            Cursor_Class.OnGUI();
        }
    }

    protected virtual void Set_Texture(Texture2D texture)
    {
        // Skips SetCursor when the texture is unchanged, which avoids repeated console output;
        // m_Last_Cursor is static, so this is shared by all instances.
        if (m_Last_Cursor == texture)
        {
            return;
        }
        //Do not use zero as hotspot, because the EventSystem sucks and thinks that the crosshair is in the lower left corner.
        Cursor.SetCursor(texture, new Vector2(texture.width, texture.height) / 2, m_Video_Preferences.m_Cursor_Mode);
        m_Last_Cursor = texture;
    }

    public virtual void Set_Cursor_Visible(bool visible)
    {
        m_Visible = visible;
        Cursor.visible = visible;
    }





}
