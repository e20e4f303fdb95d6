using UnityEngine;
using SuperTiled2Unity;


/// <summary>
/// Owns the fog bitmaps as two flat square arrays indexed by y * m_TextureSize + x, serialized with
/// the map so discovery survives save and load.
/// </summary>
public class Fog_Of_War_Manager_Logic : JsonSerializedMonoBehaviour
{

    // ================================================================================================================
    // Static

    // Each pixel has 0.075 world-space units
    protected const float m_Pixel_Size = 0.075f;


    // =============================================================================================================
    // Serialized attributes

    [SerializeField, ReadOnly] protected int m_TextureSize;
    [SerializeField, ReadOnly] protected Vector2 m_Local_Size;
    [SerializeField, ReadOnly] protected Vector2Int m_Local_Center;

    /// <summary>
    /// Same length as m_Pixels_Inner, one entry per texture pixel; the texture component reads
    /// these arrays by reference rather than copying them.
    /// </summary>
    [SerializeField, HideInInspector] protected bool[] m_Pixels_Outer = new bool[0];
    [SerializeField, HideInInspector] protected bool[] m_Pixels_Inner = new bool[0];


    // ================================================================================================================
    // Non serialized attributes

    protected RectTransform m_RectTransform;

    // ================================================================================================================
    // Awake, Start

    protected virtual void Awake()
    {
        m_RectTransform = GetComponent<RectTransform>();
        Init();
    }


    // ================================================================================================================
    // Init

    protected virtual Bounds Get_Bounds()
    {
        return SuperMap_Controller.Get(GetComponentInParent<SuperMap>()).Get_TileLayerBounds().Get_Bounds_Land_Or_Water();
    }

    /// <summary>
    /// Lays the fog over the map's bounds, with nothing discovered: the rect is centred on them and
    /// the square texture, one pixel for m_Pixel_Size world units, covers them however the rect is
    /// turned. Runs before the texture and the discoveries read the size and the arrays.
    /// </summary>
    protected virtual void Init()
    {
        Bounds bounds = Get_Bounds();
        m_RectTransform.position = bounds.center;
        // Pixels per local unit along each axis of the rect.
        m_Local_Size = new Vector2(m_RectTransform.TransformVector(Vector3.right).magnitude,
            m_RectTransform.TransformVector(Vector3.up).magnitude) / m_Pixel_Size;

        float half_size = 0f;
        foreach (Vector3 corner in new[] { bounds.min, bounds.max, new Vector3(bounds.min.x, bounds.max.y), new Vector3(bounds.max.x, bounds.min.y) })
        {
            Vector2 local = (Vector2)m_RectTransform.InverseTransformPoint(corner) * m_Local_Size;
            half_size = Mathf.Max(half_size, Mathf.Max(Mathf.Abs(local.x), Mathf.Abs(local.y)));
        }
        m_TextureSize = 2 * Mathf.CeilToInt(half_size) + 1;
        m_Local_Center = new Vector2Int(m_TextureSize / 2, m_TextureSize / 2);
        m_Pixels_Outer = new bool[m_TextureSize * m_TextureSize];
        m_Pixels_Inner = new bool[m_TextureSize * m_TextureSize];
    }


    // ================================================================================================================
    // Properties

    public virtual float Get_Pixel_Size()
    {
        return m_Pixel_Size;
    }

    public virtual int Get_Texture_Size()
    {
        return m_TextureSize;
    }

    /// <summary>
    /// returns: true if it is outside, but not inside the borders.
    /// </summary>
    public virtual bool[] Get_Pixels_Outer()
    {
        return m_Pixels_Outer;
    }

    /// <summary>
    /// returns: true if it is inside the borders
    /// </summary>
    public virtual bool[] Get_Pixels_Inner()
    {
        return m_Pixels_Inner;
    }


    // ================================================================================================================
    // Transform functions

    public virtual float World_To_Local_Size_Squared(float size)
    {
        // Converts a world distance into squared pixel distance by mapping a horizontal vector of
        // that length, so only the x scale of m_Local_Size counts.
        var vector = World_To_Local_Position(new Vector3(size, 0f)) - World_To_Local_Position(Vector3.zero);
        return vector.sqrMagnitude;
    }

    protected virtual Vector2 World_To_Local_Position(Vector3 position)
    {
        // Maps world space into pixel space: the point is taken into the rect's local space,
        // scaled per axis by m_Local_Size and shifted by m_Local_Center.
        return (Vector2)m_RectTransform.InverseTransformPoint(position) * m_Local_Size + m_Local_Center;
    }

    public virtual Vector2Int World_To_Local_Position_Int(Vector3 position)
    {
        return Vector2Int.RoundToInt(World_To_Local_Position(position));
    }

    public virtual Vector2 Local_To_World_Position(Vector2Int position)
    {
        // Exact inverse of World_To_Local_Position, giving the world point of a pixel's centre.
        return (Vector2)m_RectTransform.TransformPoint((position-m_Local_Center) / m_Local_Size);
    }


    // ================================================================================================================
    // Properties

    /// <summary>
    /// position: in world coordinates
    /// </summary>
    public virtual bool Is_Discovered(Vector3 position)
    {
        var pos = World_To_Local_Position_Int(position);
        if (pos.x < 0 || pos.x >= m_TextureSize || pos.y < 0 || pos.y >= m_TextureSize) return false; // Doesn't show for units outside the map, even if wished. Would require changes in the cshader code
        int i = pos.y * m_TextureSize + pos.x;
        // A pixel counts as discovered when it is either currently inside the borders or was seen
        // before.
        return m_Pixels_Inner[i] || m_Pixels_Outer[i];
    }

}
