/*
 * Moves this object, the virtual camera's follow target, to the mouse's world point each frame, or
 * to a view edge while a Horizontal or Vertical axis is fully pressed. The framing transposer's
 * dead zone then decides when the camera pans. On_Camera_Rect_Change reshapes that framing for a
 * narrowed viewport. Enabling and disabling hand the position between this object and
 * Camera_Controller.
 */
using UnityEngine;

public class Camera_Scroller : MonoBehaviour
{
    protected const float m_DeadZone_Size = 32f;
    protected readonly Vector3 m_Camera_Center = new Vector3(0.5f, 0.5f, 0f);
    /// <summary>
    /// Only m_Corner2 has an initializer, so m_Corner1 stays at zero, the viewport's bottom-left
    /// corner.
    /// </summary>
    protected Vector3 m_Corner1, m_Corner2 = new Vector3(1f, 1f, 0f);
    protected Camera m_Camera_Main;
    protected Cinemachine.CinemachineFramingTransposer m_CinemachineFramingTransposer;

    protected virtual void Awake()
    {
        m_Camera_Main = Camera.main;
        m_CinemachineFramingTransposer = transform.parent.GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>().GetCinemachineComponent<Cinemachine.CinemachineFramingTransposer>();
    }

    public virtual void On_Camera_Rect_Change()
    {
        // Gives the viewport x of the screen's right edge. With a rect width of 0.8 it is 1/0.8 =
        // 1.25, so ScreenX becomes 0.625 of the narrowed view, which is the middle of the full
        // screen.
        m_Corner2.x = 1f / m_Camera_Main.rect.width;
        m_CinemachineFramingTransposer.m_ScreenX = m_Corner2.x / 2f;
        // The dead zone spans the view minus 32 pixels: at rect width 1 on a 1920-wide screen it
        // is 1 − 32/1920 ≈ 0.983, so panning starts only near an edge.
        m_CinemachineFramingTransposer.m_DeadZoneWidth = m_Corner2.x * (1f - m_DeadZone_Size / Screen.width);
        m_CinemachineFramingTransposer.m_DeadZoneHeight = m_Corner2.y * (1f - m_DeadZone_Size / Screen.height);
    }

    protected virtual void OnDisable() //Anchor panner at center of screen when it's disabled (game paused).
    {
        if(SerializedMonoBehaviour.m_IsDeserializing) return;
        if(m_Camera_Main != null) transform.position = m_Camera_Main.ViewportToWorldPoint(m_Camera_Center);
    }

    protected virtual void OnEnable() //Anchor Camera_Controller when the panner is enabled (game resumed).
    {
        if(SerializedMonoBehaviour.m_IsDeserializing) return;
        GetComponentInParent<Camera_Controller>().Move_Camera_To(transform.position);
    }

    protected virtual void LateUpdate()
    {
        if(SerializedMonoBehaviour.m_IsDeserializing) return;
        // Clamps the mouse to the screen so the target cannot be placed beyond it.
        Vector2 position = m_Camera_Main.ScreenToWorldPoint(new Vector3(Mathf.Clamp(Input.mousePosition.x, 0f, Screen.width), Mathf.Clamp(Input.mousePosition.y, 0f, Screen.height), 0f));
        float horizontal = Input.GetAxisRaw("Horizontal");
        // The test is for exactly ±1, so only a full raw axis value pushes the target to an edge.
        if(horizontal == 1f) {
            position.x = m_Camera_Main.ViewportToWorldPoint(m_Corner2).x;
        } else if(horizontal == -1f) {
            position.x = m_Camera_Main.ViewportToWorldPoint(m_Corner1).x;
        }
        float vertical = Input.GetAxisRaw("Vertical");
        if(vertical == 1f) {
            position.y = m_Camera_Main.ViewportToWorldPoint(m_Corner2).y;
        } else if(vertical == -1f) {
            position.y = m_Camera_Main.ViewportToWorldPoint(m_Corner1).y;
        }
        transform.position = position;
    }
}
