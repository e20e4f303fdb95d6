/*
 * Narrows the main camera's viewport so that it ends at the CameraLimit's screen x-position. It
 * checks this at serialized start and in every LateUpdate. When the width changes, it broadcasts
 * On_Camera_Rect_Change and moves the camera back onto the world point that was centred before.
 */
using UnityEngine;

public class Camera_Resizer : JsonSerializedMonoBehaviour
{
    protected readonly Vector3 m_Camera_Center = new Vector3(0.5f, 0.5f, 0f);
    protected RectTransform m_CameraLimit;
    protected Camera_Controller m_Camera_Controller;
    protected Camera m_Camera_Main;
    /// <summary>
    /// Last width applied; it starts at 0, so the first check applies its width unless that width
    /// is also 0.
    /// </summary>
    protected float m_Camera_Width;

    protected virtual void Awake()
    {
        m_Camera_Controller = GetComponent<Camera_Controller>();
        m_Camera_Main = Camera.main;
        m_CameraLimit = FindObjectOfType<CameraLimit>(true).GetComponent<RectTransform>();
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();
        Camera_Fit_AspectRatio();
    }

    protected virtual void LateUpdate()
    {
        if(m_IsDeserializing) return;
        Camera_Fit_AspectRatio();
    }

    protected virtual void Camera_Fit_AspectRatio()
    {
        // Gives the viewport width as a fraction of the screen: a limit at x=1500 on a 1920-pixel
        // screen gives about 0.78, and an inactive limit means full width.
        float width = m_CameraLimit.gameObject.activeInHierarchy ? m_CameraLimit.position.x / Screen.width : 1f;
        if(width == m_Camera_Width) return; //No change in camera width, nothing to do here...
        Vector3 centerPoint = m_Camera_Main.ViewportToWorldPoint(m_Camera_Center); //Save the center position before rect change.
        m_Camera_Main.rect = new Rect(0f, 0f, width, 1f); //Anchor to left-edge of screen and fit to screen limits.
        m_Camera_Width = width;
        BroadcastMessage("On_Camera_Rect_Change", SendMessageOptions.DontRequireReceiver);
        m_Camera_Controller.Move_Camera_To(centerPoint);
    }
}
