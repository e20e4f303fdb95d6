/*
 * Keeps a Chinook's sprite, collider and shadow in step with its flight. Awake caches the collider
 * size and the shadow renderer, and Start caches the full flying offset. Each LateUpdate swaps the
 * collider's width and height for sideways rotations, then moves and shrinks the shadow as
 * altitude grows. State changes set the rotor animation speed and the sorting layer.
 */
using UnityEngine;

public class Sprite_Chinook : Sprite_Logic
{
    #region Variables
    [Tooltip("How quickly the wings rotate while flying.")]
    [SerializeField] protected float m_Animator_Speed_Flying = 1f;
    [Tooltip("How quickly the wings rotate while landing.")]
    [SerializeField] protected float m_Animator_Speed_Landing = 0.5f;
    [Tooltip("How quickly the wings rotate during takeoff.")]
    [SerializeField] protected float m_Animator_Speed_Takeoff = 0.5f;
    [Tooltip("How quickly the wings rotate while waiting at the ground.")]
    [SerializeField] protected float m_Animator_Speed_Waiting = 0.1f;
    [Tooltip("Relative size of the shadow when the chinook is flying at highest altitude.")]
    [SerializeField] protected float m_Shadow_Flying_Ratio = 2 / 3f;

    protected float m_Flying_Offset_sqrMagnitude;
    protected Transform m_Shadow_Transform;
    protected BoxCollider2D m_BoxCollider2D;
    protected Vector2 m_BoxCollider2D_Size;
    protected Chinook_Logic m_Chinook_Logic;
    #endregion
    #region Initialization
    public override void Awake()
    {
        base.Awake();

        m_BoxCollider2D = GetComponent<BoxCollider2D>();
        m_BoxCollider2D_Size = m_BoxCollider2D.size;

        m_Chinook_Logic = m_Identity.GetComponent<Chinook_Logic>();

        // Takes the first renderer on the Shadows layer, inactive ones included; the return ends
        // Awake, so anything added after this loop would not run once a shadow is found.
        foreach (var item in GetComponentsInChildren<SpriteRenderer>(true))
        {
            if (item.sortingLayerName == "Shadows")
            {
                m_Shadow_Transform = item.transform;

                return;
            }
        }
    }
    protected override void Start()
    {
        base.Start();

        // Squared length of the full flying offset, used in LateUpdate as the altitude that maps
        // to m_Shadow_Flying_Ratio.
        m_Flying_Offset_sqrMagnitude = m_Chinook_Logic.Get_Flying_Offset().sqrMagnitude;
    }
    #endregion
    #region Update_Logic
    protected override void LateUpdate()
    {
        base.LateUpdate();

        if (m_IsDeserializing)
        {
            return;
        }

        // Rotation is rounded to the nearest quarter turn: 85 degrees gives 1, an odd count, so
        // width and height swap; 180 gives 2 and keeps the stored size.
        m_BoxCollider2D.size = Mathf.Round(m_Identity.transform.eulerAngles.z / 90) % 2 == 0 ? m_BoxCollider2D_Size : new Vector2(m_BoxCollider2D_Size.y, m_BoxCollider2D_Size.x);

        Vector3 flying_offset = m_Chinook_Logic.Get_Current_Flying_Offset();

        m_Shadow_Transform.position = m_Chinook_Logic.transform.position - flying_offset;
        // Scale runs from 1 on the ground to m_Shadow_Flying_Ratio at full offset, linear in
        // squared offset. At half the full offset length the squared ratio is 0.25, so with 2/3
        // the scale is 1 - 1/3 * 0.25, about 0.917.
        m_Shadow_Transform.localScale = Vector3.one * (((m_Shadow_Flying_Ratio - 1f) * flying_offset.sqrMagnitude / m_Flying_Offset_sqrMagnitude) + 1f);
    }
    #endregion
    #region Callbacks
    protected virtual void On_State_Change(Chinook_Logic.States_Chinook state)
    {
        switch (state)
        {
            case Chinook_Logic.States_Chinook.Landed:
                m_Animator.speed = m_Animator_Speed_Waiting;
                // Landed and landing draw on the Objects layer; takeoff and flight draw on
                // Aircraft.
                m_SpriteRenderer.sortingLayerName = "Objects";
                break;
            case Chinook_Logic.States_Chinook.TakingOff:
                m_Animator.speed = m_Animator_Speed_Takeoff;
                m_SpriteRenderer.sortingLayerName = "Aircraft";
                break;
            case Chinook_Logic.States_Chinook.Flying:
                m_Animator.speed = m_Animator_Speed_Flying;
                m_SpriteRenderer.sortingLayerName = "Aircraft";
                break;
            case Chinook_Logic.States_Chinook.Landing:
                m_Animator.speed = m_Animator_Speed_Landing;
                m_SpriteRenderer.sortingLayerName = "Objects";
                break;
            default:
                break;
        }
    }
    #endregion
}
