/*
 * Drives the game's Cinemachine virtual camera. Awake makes it follow the child Camera_Scroller,
 * and Start registers a cut blend for this camera with the brain's Camera_Blender.
 * On_Move_Camera_Position snaps both the virtual camera and the main camera to a point.
 */
using UnityEngine;
using Cinemachine;

public class Game_Camera_Controller : JsonSerializedMonoBehaviour
{
    protected const CinemachineBlendDefinition.Style m_Blend_Style_SuperMap_Switch = CinemachineBlendDefinition.Style.Cut;
    [SerializeField][ReadOnly] public Serialized_Transform_Reference m_Active_TriggerCamera;
    protected Camera m_Camera_Main;
    protected Camera_Scroller m_Camera_Scroller;
    protected CinemachineVirtualCamera m_CinemachineVirtualCamera;
    protected CinemachineFramingTransposer m_CinemachineFramingTransposer;

    protected virtual void Awake()
    {
        m_Camera_Main = Camera.main; //Does FindGameObjectByTag, so cache result.
        m_Camera_Scroller = GetComponentInChildren<Camera_Scroller>();
        m_CinemachineVirtualCamera = GetComponentInChildren<CinemachineVirtualCamera>();
        m_CinemachineFramingTransposer = m_CinemachineVirtualCamera.GetCinemachineComponent<CinemachineFramingTransposer>();
        m_CinemachineVirtualCamera.m_Follow = m_Camera_Scroller.transform;
    }

    protected override void Start()
    {
        // Blend rules match by camera name, so any switch between cameras that share this one's
        // name cuts instead of blending; this is registered before base.Start runs.
        m_Camera_Main.GetComponent<CinemachineBrain>().GetComponent<Camera_Blender>().Add_Camera_Blend(m_CinemachineVirtualCamera, m_CinemachineVirtualCamera, m_Blend_Style_SuperMap_Switch);
        base.Start();
    }

    public virtual void On_Move_Camera_Position(Vector2 position)
    {
        // Casting from Vector2 leaves z at 0.
        var worldPosition = (Vector3)position;
        // A camera distance of 10, for example, places the camera at z = -10 in front of the z=0
        // plane.
        worldPosition.z -= m_CinemachineFramingTransposer.m_CameraDistance; //Invert CinemachineFramingTransposer camera distance offset.
        m_CinemachineVirtualCamera.ForceCameraPosition(worldPosition, Quaternion.identity); //Force position because translation is a smooth lerp.
        m_Camera_Main.transform.position = worldPosition; //Force position because translation is a smooth lerp.
    }
}
