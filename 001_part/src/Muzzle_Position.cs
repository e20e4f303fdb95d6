using UnityEngine;

public class Muzzle_Position : MonoBehaviour
{
    [Tooltip(@"This array specifies the positions of the muzzle of the gun.
        North is 0, west is 2, south is 4, east is 6.")]
    [SerializeField]
    protected Vector2[] m_Positions;

    protected Identity m_Identity;
    protected float m_Angle;


    protected virtual void Awake()
    {
        m_Identity = transform.parent.GetComponentInChildren<Identity>();
    }

    protected virtual void Start()
    {
        // With 8 positions each sector spans 45°.
        m_Angle = 360f / m_Positions.Length;
    }

    protected virtual void On_Death(bool silent)
    {
        GUID_Manager.Destroy_Serialized(this);
    }

    public virtual void Change_Angle(float angle)
    {
        // Shifting by half a sector centres each sector on its direction, e.g. 8 positions and
        // angle 350° gives (350+360+22.5)%360/45 = 0.28 → index 0, the sector around 0°; the 360
        // keeps negative angles down to -382.5° in range.
        transform.position = m_Identity.transform.position + (Vector3)m_Positions[
            (int)(Mathf.Floor((angle + 360 + m_Angle / 2) % 360 / m_Angle))];
    }
}
