/*
 * Holds the camera confinement area as world-space Bounds and writes it into a child
 * PolygonCollider2D as a rectangle. It broadcasts On_Bounds_Changed to receivers on this object or
 * its children, whose handlers here invalidate every child confiner's cache. The bounds are
 * serialized, and OnDeserialized replays Set_Bounds after loading.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.Serialization;

public class Camera_Confiner : JsonSerializedMonoBehaviour
{
    protected CinemachineConfiner[] m_CinemachineConfiners;
    [SerializeField][ReadOnly] protected Bounds m_Bounds;

    protected virtual void Awake()
    {
        m_CinemachineConfiners = GetComponentsInChildren<CinemachineConfiner>();
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();
        // Sends the stored bounds once at start, so receivers get an initial value even if
        // Set_Bounds is never called.
        BroadcastMessage(nameof(On_Bounds_Changed), m_Bounds, SendMessageOptions.DontRequireReceiver);
    }

    public override void OnDeserialized()
    {
        base.OnDeserialized();
        // The polygon is not saved, so it is rebuilt from the stored bounds.
        Set_Bounds(m_Bounds);
    }

    /// <summary>
    /// Updates only the stored value and the polygon, without broadcasting; Set_Bounds adds the
    /// broadcast.
    /// </summary>
    public virtual void Import_Bounds(Bounds bounds)
    {
        m_Bounds = bounds;
        PolygonCollider2D polygonCollider2D = GetComponentInChildren<PolygonCollider2D>(true);
        // Only the centre is converted, and the size stays in world units, so the rectangle
        // matches the world bounds only while the collider's transform is unscaled and unrotated.
        Bounds localBounds = new Bounds(polygonCollider2D.transform.InverseTransformPoint(bounds.center), bounds.size); //Convert world bounds to local bounds.
        // Corners run bottom-left, top-left, top-right, bottom-right, tracing a closed rectangle.
        polygonCollider2D.points = new Vector2[] {
            new Vector2(localBounds.min.x, localBounds.min.y),
            new Vector2(localBounds.min.x, localBounds.max.y),
            new Vector2(localBounds.max.x, localBounds.max.y),
            new Vector2(localBounds.max.x, localBounds.min.y),
        };
    }

    public virtual void Set_Bounds(Bounds bounds)
    {
        Import_Bounds(bounds);
        BroadcastMessage(nameof(On_Bounds_Changed), m_Bounds, SendMessageOptions.DontRequireReceiver);
    }

    protected virtual void On_Bounds_Changed(Bounds bounds)
    {
        foreach(var cinemachineConfiner in m_CinemachineConfiners) { //CinemachineConfiner refreshes the cache when the bounds are changed within the inspector, so mimic this.
            cinemachineConfiner.InvalidatePathCache();
        }
    }
}
