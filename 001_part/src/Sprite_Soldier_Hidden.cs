using UnityEngine;

/// <summary>
/// Sprite of a soldier hidden in cover. It pops up while its unit attacks a target in range and
/// ducks back into cover when the attack stops; only once popped up can the soldier shoot.
/// </summary>
public class Sprite_Soldier_Hidden : Sprite_Logic
{
    public virtual bool Can_Attack()
    {
        return m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Up");
    }

    /// <summary>
    /// Sent each step while the target is in range: a soldier in cover starts to pop up.
    /// </summary>
    protected virtual void On_Attacking()
    {
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Hidden"))
        {
            m_Animator.SetTrigger("Pop_Up");
        }
    }

    protected virtual void On_Attack_Stop() => Hide();

    protected virtual void On_Stop_Task() => Hide();

    protected virtual void Hide()
    {
        AnimatorStateInfo state = m_Animator.GetCurrentAnimatorStateInfo(0);

        if (state.IsName("Popping_Up") || state.IsName("Up"))
        {
            m_Animator.SetTrigger("Hide");
        }
    }
}
