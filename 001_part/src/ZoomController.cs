/*
 * Handles orthographic zoom, where a larger value shows more of the map. Each mouse-wheel tick
 * moves the selected size one step, clamped between m_Min_Zoom and a player maximum that is
 * recomputed from the confiner bounds and the viewport aspect. Each change sets both cameras' lens
 * size, then moves the camera so the world point under the mouse stays in place.
 */
using UnityEngine;
using Cinemachine;

public class ZoomController : JsonSerializedMonoBehaviour
{
    protected const float m_Max_Zoom_Total = 5f; //The maximum possible zoom across all maps.
    protected readonly Vector3 m_Camera_Center = new Vector3(0.5f, 0.5f, 0f);
    [SerializeField] protected float m_Min_Zoom = 0.5f; //@Hardcoded: As long as this isn't serialized in the prefab, it's a 'static' hardcode value.
    [Tooltip("Largest zoom the player can select on this map.")]
    [SerializeField] protected float m_Max_Zoom_Player = m_Max_Zoom_Total; //Maximum zoom level the player can select, some maps are 'too big', hide outside 'player built' regions.
    [Tooltip("Zoom level that shows the entire map, useful for map-screenshots.")]
    [SerializeField] protected float m_Max_Zoom_Map = m_Max_Zoom_Total;
    [SerializeField] protected float m_Zoom_Step = 0.5f;
    [SerializeField] protected float m_SelectedZoom = 1.5f;
    [SerializeField] protected Bounds m_Confiner_Bounds;
    protected Camera m_Camera_Main;
    protected Camera_Controller m_Camera_Controller;
    protected CinemachineVirtualCamera m_CinemachineVirtualCamera;

    protected virtual void Awake()
    {
        m_Camera_Main = Camera.main; //Does FindGameObjectByTag, so cache result.
        m_Camera_Controller = GetComponent<Camera_Controller>();
        m_CinemachineVirtualCamera = GetComponentInChildren<Game_Camera_Controller>().GetComponentInChildren<CinemachineVirtualCamera>();
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();
        Select_Zoom_Clamped(m_SelectedZoom);
    }

    protected virtual void LateUpdate()
    {
        if(m_IsDeserializing || IngameMenuController.Is_Menu_Active()) return;
        // Only the sign is used, so each wheel tick is one step regardless of its size; scrolling
        // up lowers the size and zooms in.
        float scroll_direction = System.Math.Sign(Input.GetAxis("Mouse ScrollWheel"));
        if(scroll_direction != 0f) {
            Select_Zoom_Clamped(m_SelectedZoom - m_Zoom_Step * scroll_direction);
        }
    }

    public virtual void On_Camera_Rect_Change()
    {
        Update_Max_Zoom();
    }

    protected virtual void On_Bounds_Changed(Bounds bounds)
    {
        m_Confiner_Bounds = bounds;
        Update_Max_Zoom();
    }

    protected virtual void Update_Max_Zoom()
    {
        // Zero-size bounds, including the default before any broadcast, leave the limits
        // unchanged.
        if(m_Confiner_Bounds.size.x == 0f || m_Confiner_Bounds.size.y == 0f) return;
        // Uses the camera's pixel rect: a rect width of 0.8 on a 1920×1080 screen gives 1536/1080
        // ≈ 1.42.
        float aspect = (m_Camera_Main.rect.width * Screen.width) / (m_Camera_Main.rect.height * Screen.height);
        // For 40×20 bounds at that aspect, 40/1.42 ≈ 28.1. The map maximum is max(28.1, 20)/2 ≈
        // 14.1, which shows the whole map. The player maximum is min(min(28.1, 20)/2, 5) = 5.
        m_Max_Zoom_Map = Mathf.Max(m_Confiner_Bounds.size.x / aspect, m_Confiner_Bounds.size.y) / 2f;
        m_Max_Zoom_Player = Mathf.Min(Mathf.Min(m_Confiner_Bounds.size.x / aspect, m_Confiner_Bounds.size.y) / 2f, m_Max_Zoom_Total);
        // Re-clamps the current zoom against the new maximum.
        Select_Zoom_Clamped(m_SelectedZoom);
    }

    public virtual float Get_Max_Zoom()
    {
        return m_Max_Zoom_Player;
    }

    public virtual float Get_Selected_Zoom()
    {
        return m_SelectedZoom;
    }

    public virtual float Get_Min_Zoom()
    {
        return m_Min_Zoom;
    }

    public virtual float Get_Max_Map_Zoom()
    {
        return m_Max_Zoom_Map; //Typically used for taking screenshots.
    }

    protected virtual void Select_Zoom_Clamped(float zoom)
    {
        Select_Zoom(Mathf.Clamp(zoom, m_Min_Zoom, m_Max_Zoom_Player));
    }

    public virtual void Select_Zoom(float zoom)
    {
        // The world point under the mouse is read before the lens change so it can be compared
        // afterwards.
        Vector3 pointer = m_Camera_Main.ScreenToWorldPoint(Input.mousePosition);
        Change_Lens_Size(zoom);
        // While deserializing, only the lens size changes and the camera is not moved.
        if(m_IsDeserializing) return;
        // Shifts the centre by how far the point under the mouse moved: if it was x=10 before and
        // x=8 after, the camera moves 2 right, so x=10 is under the mouse again.
        m_Camera_Controller.Move_Camera_To((Vector2)m_Camera_Main.ViewportToWorldPoint(m_Camera_Center) + (Vector2)(pointer - m_Camera_Main.ScreenToWorldPoint(Input.mousePosition)));
    }

    protected virtual void Change_Lens_Size(float zoom)
    {
        m_SelectedZoom = zoom;
        m_CinemachineVirtualCamera.m_Lens.OrthographicSize = zoom; //Where CinemachineFramingTransposer handles camera angle.
        m_Camera_Main.orthographicSize = zoom; //Where the Freescroller + 'stationary' camera angle is handled.
    }
}
