/*
 * Base for fog-of-war discovery shapes. On Awake it finds the logic manager among its parents and
 * the texture manager under that manager. It caches the texture size and the outer and inner pixel
 * flag arrays that subclasses mark.
 */
using UnityEngine;

public abstract class Fog_Of_War_Discovery : MonoBehaviour
{
    protected Fog_Of_War_Manager_Logic m_Fog_Of_War_Manager_Logic;
    protected Fog_Of_War_Manager_Texture m_Fog_Of_War_Manager_Texture;
    
    protected int m_Texture_Size;
    protected bool[] m_Pixels_Outer;
    protected bool[] m_Pixels_Inner;

    
    
    protected virtual void Awake()
    {
        m_Fog_Of_War_Manager_Logic = GetComponentInParent<Fog_Of_War_Manager_Logic>();
        m_Fog_Of_War_Manager_Texture = m_Fog_Of_War_Manager_Logic.GetComponentInChildren<Fog_Of_War_Manager_Texture>();

        m_Texture_Size = m_Fog_Of_War_Manager_Logic.Get_Texture_Size();
        m_Pixels_Outer = m_Fog_Of_War_Manager_Logic.Get_Pixels_Outer();
        m_Pixels_Inner = m_Fog_Of_War_Manager_Logic.Get_Pixels_Inner();
    }
}
