using UnityEngine;

/// <summary>
/// Sprite of a unit that can be dropped by parachute. It shows the landing on the animator and tells
/// the unit's Parachute when the landing animation has played.
/// </summary>
public class Sprite_Parachute : Sprite_Logic
{
    [Tooltip("This is true from touchdown until the landing animation has played.")]
    [SerializeField, ReadOnly] protected bool m_Landing;

    protected Transform m_Shadow_Transform;

    public override void Awake()
    {
        base.Awake();

        // The shadow is the child renderer on the Shadows sorting layer, as on the chinook.
        foreach (var item in GetComponentsInChildren<SpriteRenderer>(true))
        {
            if (item.sortingLayerName == "Shadows")
            {
                m_Shadow_Transform = item.transform;
                break;
            }
        }
    }

    public virtual Transform Get_Shadow_Transform()
    {
        return m_Shadow_Transform;
    }

    protected virtual void On_Start_Landing()
    {
        m_Animator.SetTrigger("Parachute");
    }

    protected virtual void On_Stop_Parachute()
    {
        m_Landing = true;
        m_Animator.SetTrigger("Landing");
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();

        if (m_IsDeserializing || !m_Landing)
        {
            return;
        }

        // The landing state has played once its normalized time passes 1.
        AnimatorStateInfo state = m_Animator.GetCurrentAnimatorStateInfo(0);
        if (state.IsName("Landing") && state.normalizedTime >= 1f)
        {
            m_Landing = false;
            m_Identity.GetComponent<Parachute>().On_Landing_Animation_Finished();
        }
    }
}
