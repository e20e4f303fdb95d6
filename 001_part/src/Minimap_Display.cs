/*
 * Shows the minimap only while at least one radar belongs to the West_World_Alliance faction, and
 * a fallback image otherwise. Radar ownership and death events update a serialized radar list, and
 * Update_Enabled uses its count to choose between the minimap camera with its raw image and the
 * plain image. Minimap_Recorder supplies the render texture and the camera position and size
 * through On_Minimap_Change and On_Move_Camera_Position. Start registers the recorder's virtual
 * camera with the Camera_Blender next to the CinemachineBrain.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class Minimap_Display : JsonSerializedMonoBehaviour
{ // JsonSerializedMonoBehaviour
    /// <summary>
    /// A Cut blend switches cameras instantly instead of interpolating between them.
    /// </summary>
    protected const CinemachineBlendDefinition.Style  m_Blend_Style    = CinemachineBlendDefinition.Style.Cut;

    [Tooltip("This list contains each radar owned by the player.")]
    [SerializeField, ReadOnly]
    protected Serialized_Radar_List m_Radars                                            = null;

    protected Camera        m_Camera;
    protected RawImage      m_RawImage;
    protected Image         m_Image;

///////////
// AWAKE //

    protected virtual void Awake()
    { // Awake

        // Each lookup takes the first matching component on this object or its children, so the
        // hierarchy must hold exactly one intended camera, image and raw image.
        m_Camera = GetComponentInChildren<Camera>();
        m_Image = GetComponentInChildren<Image>();
        m_RawImage = GetComponentInChildren<RawImage>();
    } // Awake

///////////
// START //

    // Start //
    ///////////////////////////////////////////////////////
    protected override void
    Start()
    { // Start
      // Use Cinemachine to switch between map cameras.

        base.Start();

        // Passing true includes inactive objects, so a recorder on a disabled map is still found.
        // Without a recorder or its virtual camera, Start registers no blend.
        var             cinemachineVirtualCamera   = FindObjectOfType<Minimap_Recorder>(true)?.GetComponent<CinemachineVirtualCamera>();
        if (cinemachineVirtualCamera == null)
            return;

        var             cinemachineBrain           = GetComponentInChildren<CinemachineBrain>();
        var             camera_blender = cinemachineBrain.GetComponent<Camera_Blender>();
        camera_blender.Add_Camera_Blend(cinemachineVirtualCamera, cinemachineVirtualCamera, m_Blend_Style);
    } // Start

    // Start_Serialized //
    ////////////////////////////////////////////////////////////
    protected override void
    Start_Serialized()
    { // Start_Serialized
      // Execute update of recorder once without continuous update.

        base.Start_Serialized();

        // Applies the serialized radar list once, so the display matches it before any radar event
        // arrives.
        Update_Enabled();
    } // Start_Serialized

////////////////
// EVENT DISPATCHER
    // On_Radar_Ownership_Change //
    /////////////////////////////////////////////////////////////////////////////
    public virtual void
    On_Radar_Ownership_Change(Radar radar, Ownership.Faction faction)
    { // On_Radar_Ownership_Change
      // Update map, because factions have changed.

        if (faction == Ownership.Faction.West_World_Alliance)
            m_Radars.Add(radar);
        else
            m_Radars.Remove(radar);

        // The display is recomputed after every change, so losing the last radar turns the camera
        // off and swaps in the static image.
        Update_Enabled();
    } // On_Radar_Ownership_Change

    // On_Radar_Death //
    ///////////////////////////////////////////////////////
    public virtual void
    On_Radar_Death(Radar radar)
    { // On_Radar_Death

        m_Radars.Remove(radar);

        Update_Enabled();
    } // On_Radar_Death

    // Update_Enabled //
    ///////////////////////////////////////////////////////
    protected virtual void
    Update_Enabled()
    { // Update_Enabled
      // Update wether or not should be updated and shown.

        var isMinimapActive = Is_Minimap_Active();

        // Turning the camera off stops it rendering while no radar is owned. The Image always
        // takes the opposite state of the camera and the RawImage, so exactly one of the two
        // graphics is visible.
        m_Camera.enabled = isMinimapActive;
        m_RawImage.enabled = isMinimapActive;
        m_Image.enabled = !isMinimapActive;
    } // Update_Enabled

    // Is_Minimap_Active //
    ////////////////////////////////////////
    public virtual bool
    Is_Minimap_Active()
    { // Is_Minimap_Active

        // One owned radar gives Count 1 and an active minimap; after that radar dies, Count is 0
        // and the minimap is hidden.
        return m_Radars.Count > 0;
    } // Is_Minimap_Active

    // On_Minimap_Change //
    //////////////////////////////////////////////////////////////////////////////
    public virtual void
    On_Minimap_Change(RenderTexture render_texture)
    { // On_Minimap_Change
      // Set new render_texture to display.

        m_Camera.targetTexture = render_texture;
        // The camera and the raw image share one texture, so the raw image shows whatever the
        // display camera renders.
        m_RawImage.texture = render_texture;
    } // On_Minimap_Change

    // On_Move_Camera_Position //
    /////////////////////////////////////////////////////////////////////////////////////
    public virtual void
    On_Move_Camera_Position(Vector3 position, float orthographic_size)
    { // On_Move_Camera_Position
      // Use position and orthographic_size of Recorder camera.

        m_Camera.transform.position = position;
        // Copying the recorder's orthographic size keeps the display camera framing the same area
        // as the recorder.
        m_Camera.orthographicSize = orthographic_size;
    } // On_Move_Camera_Position
} // Minimap_Display
