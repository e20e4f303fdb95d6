/*
 * Picks a panning cursor from where the mouse sits relative to the Cinemachine framing
 * transposer's dead zone. Init must run first: it caches the main camera, the virtual camera found
 * under the map's camera controller, and that camera's confiner and framing transposer, which
 * Use_Cursor then reads without null checks. Use_Cursor measures the mouse against the dead zone
 * for direction and uses the confiner's displacement to choose a normal or "Impossible" cursor.
 */
using Cinemachine;
using SuperTiled2Unity;
using UnityEngine;

#nullable enable

public class Cursor_Pan : Cursor_Implementation
{
    protected Camera? m_Camera_Main;

    protected CinemachineConfiner? m_CinemachineConfiner;
    protected CinemachineFramingTransposer? m_CinemachineFramingTransposer;
    protected CinemachineVirtualCamera? m_CinemachineVirtualCamera;

    /// <summary>
    /// Calls base.Init first, which presumably supplies m_Cursors_Static, then looks the camera
    /// parts up once so each cursor update avoids the searches.
    /// </summary>
    public override void Init(SuperMap superMap)
    {
        base.Init(superMap);

        // init
        m_Camera_Main = Camera.main;

        m_CinemachineVirtualCamera = SuperMap_Controller.Get(superMap!).Get_Camera_Controller().GetComponentInChildren<Game_Camera_Controller>().GetComponentInChildren<CinemachineVirtualCamera>();
        m_CinemachineConfiner = m_CinemachineVirtualCamera.GetComponent<CinemachineConfiner>();
        m_CinemachineFramingTransposer = m_CinemachineVirtualCamera.GetCinemachineComponent<CinemachineFramingTransposer>();
    }

    /// <summary>
    /// Reads Input.mousePosition, not the cursor_position argument, and never uses identity or
    /// collider; each returned tuple has a null click callback.
    /// </summary>
    public override (Texture2D, Cursor_Implementation.ClickCallback)? Use_Cursor(Vector2 cursor_position, Identity identity, Collider2D collider)
    {
        Vector3 viewport_point = m_Camera_Main!.ScreenToViewportPoint(Input.mousePosition);
        viewport_point.x -= m_CinemachineFramingTransposer!.m_ScreenX;
        viewport_point.y -= m_CinemachineFramingTransposer.m_ScreenY;

        float dead_zone_width_half = m_CinemachineFramingTransposer.m_DeadZoneWidth / 2f;
        float dead_zone_height_half = m_CinemachineFramingTransposer.m_DeadZoneHeight / 2f;

        // With m_ScreenX 0.5 and m_DeadZoneWidth 0.2, a mouse at viewport x 0.35 gives -0.15,
        // which is at most -0.1, so left is set.
        bool left = viewport_point.x <= -dead_zone_width_half;
        bool right = viewport_point.x >= dead_zone_width_half;
        bool up = viewport_point.y >= dead_zone_height_half;
        bool down = viewport_point.y <= -dead_zone_height_half;

        Vector3 camera_displacement = m_CinemachineConfiner!.GetCameraDisplacement(m_CinemachineVirtualCamera!);

        // A zero displacement passes both tests on its axis, so an unconfined camera shows the
        // normal cursors.
        bool just_left = camera_displacement.x <= 0f;
        bool just_right = camera_displacement.x >= 0f;
        bool just_up = camera_displacement.y >= 0f;
        bool just_down = camera_displacement.y <= 0f;

        // A diagonal falls back to whichever single axis is still allowed, and shows the
        // Impossible cursor only when neither is.
        if (left && up) return (just_left && just_up ? m_Cursors_Static!.m_Pan_LeftUp : just_left ? m_Cursors_Static!.m_Pan_Left : just_up ? m_Cursors_Static!.m_Pan_Up : m_Cursors_Static!.m_Pan_LeftUp_Impossible, null);
        if (left && down) return (just_left && just_down ? m_Cursors_Static!.m_Pan_LeftDown : just_left ? m_Cursors_Static!.m_Pan_Left : just_down ? m_Cursors_Static!.m_Pan_Down : m_Cursors_Static!.m_Pan_LeftDown_Impossible, null);
        if (right && up) return (just_right && just_up ? m_Cursors_Static!.m_Pan_RightUp : just_right ? m_Cursors_Static!.m_Pan_Right : just_up ? m_Cursors_Static!.m_Pan_Up : m_Cursors_Static!.m_Pan_RightUp_Impossible, null);
        if (right && down) return (just_right && just_down ? m_Cursors_Static!.m_Pan_RightDown : just_right ? m_Cursors_Static!.m_Pan_Right : just_down ? m_Cursors_Static!.m_Pan_Down : m_Cursors_Static!.m_Pan_RightDown_Impossible, null);
        if (left) return (just_left ? m_Cursors_Static!.m_Pan_Left : m_Cursors_Static!.m_Pan_Left_Impossible, null);
        if (right) return (just_right ? m_Cursors_Static!.m_Pan_Right : m_Cursors_Static!.m_Pan_Right_Impossible, null);
        if (up) return (just_up ? m_Cursors_Static!.m_Pan_Up : m_Cursors_Static!.m_Pan_Up_Impossible, null);
        if (down) return (just_down ? m_Cursors_Static!.m_Pan_Down : m_Cursors_Static!.m_Pan_Down_Impossible, null);

        // The mouse is inside the dead zone, so no pan cursor applies.
        return null;
    }

}
