/*
 * Gives the CinemachineBrain on this object its own runtime blend settings and lets other
 * components register from/to camera blend rules, each timed like the brain's default blend.
 */
using UnityEngine;
using Cinemachine;
using System.Linq;

using static Cinemachine.CinemachineBlenderSettings;

public class Camera_Blender : MonoBehaviour
{
    protected CinemachineBrain m_CinemachineBrain;

    protected virtual void Awake()
    {
        m_CinemachineBrain = GetComponent<CinemachineBrain>();
        // Replaces any assigned blend asset with a new in-memory one, and the empty array gives
        // Add_Camera_Blend a non-null array to append to.
        m_CinemachineBrain.m_CustomBlends = ScriptableObject.CreateInstance<CinemachineBlenderSettings>();
        m_CinemachineBrain.m_CustomBlends.m_CustomBlends = new CustomBlend[0];
    }

    public virtual void Add_Camera_Blend(CinemachineVirtualCamera virtual_camera_from, CinemachineVirtualCamera virtual_camera_to, CinemachineBlendDefinition.Style blend_style)
    {
        // The array is rebuilt on each call, so rules pile up in call order and duplicates are
        // kept.
        m_CinemachineBrain.m_CustomBlends.m_CustomBlends = m_CinemachineBrain.m_CustomBlends.m_CustomBlends.Append(new CustomBlend() {
            m_From = Get_Camera_Name(virtual_camera_from),
            m_To = Get_Camera_Name(virtual_camera_to),
            m_Blend = new CinemachineBlendDefinition() {
                m_Style = blend_style,
                m_Time = m_CinemachineBrain.m_DefaultBlend.m_Time,
            },
        }).ToArray();
    }

    protected string Get_Camera_Name(CinemachineVirtualCamera virtual_camera)
    {
        // A null camera maps to Cinemachine's wildcard name, which matches any camera in a blend
        // rule.
        return virtual_camera == null ? "**ANY CAMERA**" : virtual_camera.name;
    }
}
