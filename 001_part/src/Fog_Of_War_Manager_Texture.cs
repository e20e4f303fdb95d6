/*
 * Paints the fog bitmap shown by the RawImage under this Canvas, one Color32 texel per entry of
 * the two boolean arrays held by the Fog_Of_War_Manager_Logic found from this object upward. Awake
 * keeps the texture size and references to the arrays the logic holds at that moment, so later
 * writes into those arrays are read here without copying. Callers pass each changed index to
 * Set_Dirty, and LateUpdate rewrites only those texels and uploads them with one Apply. A start or
 * a load rebuilds the whole texture, and two static methods show, hide or query the fog Canvas per
 * map.
 */
using System.Collections.Generic;
using Unity.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SuperTiled2Unity;


/// <summary>
/// Provides bitmap for the shader, manages the dirty flags, sets the camera
/// </summary>
public class Fog_Of_War_Manager_Texture : JsonSerializedMonoBehaviour
{
    /// <summary>
    /// Get_Color checks inner before outer, so a texel set in both arrays is fully clear; outer is
    /// half-transparent white and undiscovered is opaque black.
    /// </summary>
    protected readonly Color m_Color_Undiscovered = Color.black;
    protected readonly Color m_Color_Outer = new Color(1f, 1f, 1f, 0.5f);
    protected readonly Color m_Color_Inner = Color.clear;


    protected Texture2D m_Texture2D;
    /// <summary>
    /// May hold the same index several times; a repeat is only painted again.
    /// </summary>
    protected List<int> m_Dirty = new List<int>();
    protected int m_TextureSize;
    protected bool[] m_Pixels_Outer;
    protected bool[] m_Pixels_Inner;


    protected virtual void Awake()
    {
        var manager_logic = GetComponentInParent<Fog_Of_War_Manager_Logic>();
        // Read once here, so the logic's Init must already have set the size and the arrays when
        // this Awake runs.
        m_TextureSize = manager_logic.Get_Texture_Size();
        m_Pixels_Outer = manager_logic.Get_Pixels_Outer();
        m_Pixels_Inner = manager_logic.Get_Pixels_Inner();
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();
        // Runs before the Canvas is enabled, so the fog never shows an unfilled texture.
        Reset_Texture();
        GetComponent<Canvas>().enabled = true;
    }

    public override void OnDeserialized()
    {
        base.OnDeserialized();
        // After a load the texture is rebuilt from the restored arrays.
        Reset_Texture();
    }

    protected virtual void Reset_Texture()
    {
        Init_Texture();
        GetComponentInChildren<RawImage>().texture = m_Texture2D;
        GetComponent<Canvas>().worldCamera = Camera.main;
        // Init_Texture has already painted every texel, so this makes the next LateUpdate repaint
        // and upload all of them a second time.
        Dirty_All();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Object.Destroy(m_Texture2D);
    }

    protected virtual void LateUpdate()
    {
        // Skipped while a load is in progress, so arrays still being restored are not drawn.
        if (m_IsDeserializing) return;
        Update_Texture();
    }


    // ================================================================================================================
    // Dirty

    public virtual void Set_Dirty(int i)
    {
        // The index is row-major, y * size + x, as the logic's Is_Discovered computes it; for size
        // 5, texel x=3, y=2 is index 13. It must lie in 0 to size*size-1.
        m_Dirty.Add(i);
    }


    // ================================================================================================================
    // Instantiating and updating the texture

    protected virtual void Init_Texture()
    {
        Object.Destroy(m_Texture2D);
        // This constructor gives an RGBA32 texture with mipmaps, so the raw data holds extra mip
        // levels after the first size*size entries; the loops write only that first level.
        m_Texture2D = new Texture2D(m_TextureSize, m_TextureSize);
        m_Texture2D.hideFlags = HideFlags.DontSave;

        // The NativeArray writes straight into the texture's CPU-side memory; Apply then uploads
        // it and rebuilds the mip levels.
        NativeArray<Color32> colors = m_Texture2D.GetRawTextureData<Color32>();
        for (int i = 0; i < m_TextureSize * m_TextureSize; i++) {
            colors[i] = Get_Color(i);
        }
        m_Texture2D.Apply();
    }

    protected virtual void Dirty_All()
    {
        for (int i = 0; i < m_TextureSize * m_TextureSize; i++) {
            Set_Dirty(i);
        }
    }

    protected virtual void Update_Texture()
    {
        // With nothing dirty, the upload is skipped.
        if (m_Dirty.Count == 0) return;
        NativeArray<Color32> colors = m_Texture2D.GetRawTextureData<Color32>();
        foreach (int i in m_Dirty) {
            colors[i] = Get_Color(i);
        }
        m_Texture2D.Apply();
        // Cleared only after Apply, so every listed texel is written before the list empties.
        m_Dirty.Clear();
    }

    protected virtual Color Get_Color(int i)
    {
        if (m_Pixels_Inner[i]) return m_Color_Inner;
        else if (m_Pixels_Outer[i]) return m_Color_Outer;
        else return m_Color_Undiscovered;
    }


    // ================================================================================================================

    public static void Set_Fog_Of_War_Visibility(bool visible)
    {
        foreach (var super_map in SuperMaps.Get_SuperMaps(SceneManager.GetActiveScene())) {
            // The true flag also finds an inactive Canvas, so every map's fog changes, including
            // maps not currently shown.
            SuperMap_Controller.Get(super_map).GetComponentInChildren<Fog_Of_War_Manager_Texture>()
                .GetComponentInChildren<Canvas>(true).enabled = visible;
        }
    }

    public static bool Is_Fog_Of_War_Visible()
    {
        // Reads only the active map's Canvas, which Set_Fog_Of_War_Visibility keeps equal for all
        // maps.
        return SuperMap_Selector.Get_Active_SuperMap().GetComponentInChildren<Fog_Of_War_Manager_Texture>()
            .GetComponentInChildren<Canvas>().enabled;
    }
}
