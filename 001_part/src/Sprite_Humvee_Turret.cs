/*
 * Aims and animates a Humvee turret on top of the body's rotation. On_Attacking stores the target
 * bearing relative to the attack transform, snapped to 45 degrees, and each LateUpdate adds the
 * body rotation back to set the Rotation parameter. Ownership picks the faction controller, and
 * death removes the animator and this component.
 */
using UnityEngine;

public class Sprite_Humvee_Turret : MonoBehaviour
{
    #region Variables
    [SerializeField] protected RuntimeAnimatorController m_AnimatorController_WWA = null;
    [SerializeField] protected RuntimeAnimatorController m_AnimatorController_EAO = null;
    [SerializeField, ReadOnly] protected float m_Angle = 0;

    protected Animator m_Animator;
    protected Attack m_Attack;
    #endregion
    #region MonoBehaviour_Callbacks
    public virtual void Awake()
    {
        m_Animator = GetComponent<Animator>();

        m_Attack = transform.parent.parent.GetComponentInChildren<Attack>();
    }
    protected virtual void LateUpdate()
    {
        if (SerializedMonoBehaviour.m_IsDeserializing)
        {
            return;
        }

        // m_Angle plus the body angle stays within 22.5 degrees of a value in [-180, 180], so
        // adding 360 keeps the sum positive before the modulo.
        m_Animator.SetFloat("Rotation", (m_Angle + m_Attack.transform.eulerAngles.z + 360f) % 360f);
    }
    #endregion
    #region On_Callbacks
    public virtual void On_Ownership_Change(Ownership.Faction owner)
    {
        m_Animator.runtimeAnimatorController = owner == Ownership.Faction.West_World_Alliance ? m_AnimatorController_WWA : m_AnimatorController_EAO;

        if (Application.isEditor)
        {
            m_Animator.Update(0);
        }
    }
    protected virtual void On_Attacking()
    {
        // Bearing from world up to the target, counterclockwise positive, made relative to the
        // attack transform's rotation.
        m_Angle = Vector2.SignedAngle(Vector2.up, m_Attack.Get_Target_Position() - transform.position) - m_Attack.transform.eulerAngles.z;
        // Example: a target bearing of 100 with a body at 30 gives 70, which snaps to 90;
        // LateUpdate then sets Rotation to (90 + 30 + 360) % 360 = 120.
        m_Angle = Mathf.Round(m_Angle / 45f) * 45f;
    }
    protected virtual void On_Attack_Perform()
    {
        m_Animator.SetTrigger("Attack");
    }
    protected virtual void On_Death(bool silent)
    {
        Destroy(m_Animator);
        Destroy(this);
    }
    #endregion
}
