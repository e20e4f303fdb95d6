using Cinemachine;
using SuperTiled2Unity;
using UnityEngine;

/// <summary>
/// Renders one map into a 128x128 texture of its own and hands it and the camera position to the
/// display.
/// </summary>
public class Minimap_Recorder : MonoBehaviour
{ // MonoBehaviour
    protected const int m_TextureSize = 128;

    protected CinemachineVirtualCamera  m_CinemachineVirtualCamera;
    protected Minimap_Display           m_Minimap_Display;
    protected RenderTexture             m_RenderTexture;

///////////
// AWAKE //

    protected virtual void Awake()
    { // Awake

        // Set up camera.
        m_CinemachineVirtualCamera              = GetComponent<CinemachineVirtualCamera>();
        // Camera.main must exist when Awake runs.
        m_CinemachineVirtualCamera.m_Follow     = Camera.main.transform;
        m_CinemachineVirtualCamera.StoreReferences();

        // Set up render_texture from map.
        m_Minimap_Display                        = FindObjectOfType<Minimap_Display>(true);
        // 24 is the depth buffer in bits. The name includes the map, so the textures of each map
        // can be told apart.
        m_RenderTexture                         = new RenderTexture(m_TextureSize, m_TextureSize, 24, RenderTextureFormat.ARGB32)
                                                { name = "Minimap/" + GetComponentInParent<SuperMap>().name };
        m_RenderTexture.Create();
    } // Awake

/////////////
// ENABLED/DISABLED

    // OnEnable //
    ////////////////////////////////////////////////////////
    protected virtual void
    OnEnable()
    { // OnEnable

        // Update Minimap_Display texture on level, because Recorder may be activated from another map.
        m_Minimap_Display.On_Minimap_Change(m_RenderTexture);
    } // OnEnable

/////////////
// DESTROY

    // OnDestroy //
    ///////////////////////////////////////////////////////////
    protected virtual void
    OnDestroy()
    { // OnDestroy

        // Release frees the GPU memory; Destroy then frees the RenderTexture object made in Awake.
        m_RenderTexture.Release();
        Destroy(m_RenderTexture);
    } // OnDestroy

    // On_Bounds_Changed //
    //////////////////////////////////////////////////////////////////
    protected virtual void
    On_Bounds_Changed(Bounds bounds)
    { // On_Bounds_Changed
      // In this case, position (= Target) must not change but size always when camera moves.

        m_CinemachineVirtualCamera.m_Lens.OrthographicSize  = Mathf.Min(bounds.size.x, bounds.size.y) / 2;
    } // On_Bounds_Changed

    // On_Move_Camera_Position //
    //////////////////////////////////////////////////////
    public virtual void
    On_Move_Camera_Position()
    { // On_Move_Camera_Position
      // Move position of map camera when target (= Player) has changed.

        var position = m_CinemachineVirtualCamera.m_Follow.position;
        // Places the camera at once, with no damping delay.
        m_CinemachineVirtualCamera.ForceCameraPosition(position, Quaternion.identity);

        // Update Minimap_Display position.
        m_Minimap_Display.On_Move_Camera_Position(position, m_CinemachineVirtualCamera.m_Lens.OrthographicSize);
    } // On_Move_Camera_Position
} // Minimap_Recorder
