/*
 * Turns on a Cinemachine virtual camera found among this object's children when the action runs.
 * Trigger_Action_Camera_Follow_Stop turns it off again through the shared Set_Camera_Enabled
 * switch. Setup goes through Start_Common on both a fresh start and after deserialization. That
 * setup confines the camera to bounds and registers it with the main camera's Camera_Blender.
 * While enabled, the camera is recorded as the game camera controller's active trigger camera.
 */
using Cinemachine;
using SuperTiled2Unity;
using UnityEngine;

/// <summary>
/// Serializable reference type, so that the stop action can point at this component.
/// </summary>
[System.Serializable]
public class Serialized_Trigger_Action_Camera_Follow_Start_Reference : SerializedComponentReference<Trigger_Action_Camera_Follow_Start>
{
}

/// <summary>
/// A trigger camera that is enabled when the action is performed,
/// for example for level previews or showcasing.
/// Trigger_Action_Camera_Follow_Stop will stop the camera again.
/// </summary>
public class Trigger_Action_Camera_Follow_Start : Trigger_Action
{
    /// <summary>
    /// Optional collider used for confinement. When it is unassigned, Set_Bounds falls back to the
    /// map's land-or-water tile bounds.
    /// </summary>
    [SerializeField, ReadOnly]
    protected Serialized_Collider2D_Reference m_Bounds_Collider = null;

    /// <summary>
    /// Passed on by Action as enable_cursor, which Set_Camera_Enabled forwards to
    /// Set_Cursor_Visible.
    /// </summary>
    [Tooltip("If this is true, the mouse cursor will be invisible during the camera flight.")]
    [SerializeField, ReadOnly]
    protected bool m_Enable_Cursor = true;

    [Tooltip("Specifies how the cinemachine brain will blend between the current and new camera.")]
    [SerializeField, ReadOnly]
    protected CinemachineBlendDefinition.Style m_Blend_Style = CinemachineBlendDefinition.Style.EaseInOut;

    //--------------------------------------------------------------------------------------------

    public override void OnDeserialized()
    {
        base.OnDeserialized();

        Start_Common();
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();

        Start_Common();
    }

    /// <summary>
    /// Both start paths end here, so a restored camera gets the same bounds and blend registration
    /// as a freshly started one.
    /// </summary>
    protected virtual void Start_Common()
    {
        Set_Bounds();

        CinemachineVirtualCamera cinemachine_virtual_camera = Get_Cinemachine_Virtual_Camera();

        //This preserves the camera name while keeping some identifying number.
        //If deserializing, this is not needed because deserialization preserves the name.
        if (!m_IsDeserializing)
        {
            // For example, a camera named Cam with instance id -1234 becomes Cam-1234.
            cinemachine_virtual_camera.
                name += cinemachine_virtual_camera.GetInstanceID();
        }

        Camera.main.GetComponent<Camera_Blender>().
                    Add_Camera_Blend(null, cinemachine_virtual_camera, m_Blend_Style);
    }

    protected virtual void Set_Bounds()
    {
        // Uses the collider's world-space bounds when one is assigned. Otherwise it uses the tile
        // layer bounds of this object's SuperMap.
        GetComponentInChildren<Camera_Confiner>().
            Import_Bounds(m_Bounds_Collider.Has() ? m_Bounds_Collider.Get().bounds :
                SuperMap_Controller.Get(m_SuperMap).Get_TileLayerBounds().Get_Bounds_Land_Or_Water());

        //Ensure the cache is updated because bounds have changed.
        GetComponentInChildren<CinemachineConfiner>().InvalidatePathCache();
    }
    
    //--------------------------------------------------------------------------------------------

    public override void Action(GameObject caller)
    {
        Set_Camera_Enabled(true, m_Enable_Cursor);
    }

    public virtual void Set_Camera_Enabled(bool enabled, bool enable_cursor)
    {
        Camera_Controller camera_controller = SuperMap_Controller.Get(m_SuperMap).Get_Camera_Controller();

        Transform active_trigger_camera = camera_controller.Get_Game_Camera_Controller().m_Active_TriggerCamera.Get();

        // These checks only log. The state below is written either way, so a second start
        // overwrites the recorded active trigger camera.
        if (Get_Cinemachine_Virtual_Camera().enabled == enabled)
        {
            Debug.LogError($"Camera {name} is {(enabled ? "active" : "inactive")} already!");
        }
        else if (enabled && active_trigger_camera != null)
        {
            Debug.LogError($"The active trigger camera {active_trigger_camera.parent.name} should be stopped before starting {name}");
        }

        // Clearing the record on disable is what lets the next start pass the check above. Zoom
        // stays off while this camera runs.
        camera_controller.Get_Game_Camera_Controller().m_Active_TriggerCamera.
            Set(enabled ? Get_Cinemachine_Virtual_Camera().transform : null);
        Get_Cinemachine_Virtual_Camera().enabled = enabled;
        camera_controller.GetComponent<ZoomController>().enabled = !enabled;
        SuperMap_Controller.Get(m_SuperMap).Get_UnitSelection().GetComponent<Cursor_Setter>().
            Set_Cursor_Visible(enable_cursor);
    }

    protected virtual CinemachineVirtualCamera Get_Cinemachine_Virtual_Camera()
    {
        return GetComponentInChildren<CinemachineVirtualCamera>();
    }
}
