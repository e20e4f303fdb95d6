/*
 * Gives each civilian a random animation variant once, when serialized start runs, and passes fear
 * and idle state to and from the animator.
 */
using UnityEngine;

public class Sprite_Civil : Sprite_Logic
{
    public static readonly Vector2 m_Civil_Variants = new Vector2(1, 4);

    protected override void Start_Serialized()
    {
        base.Start_Serialized();

        // A random float between 1 and 4 drives the Civil_Number parameter.
        m_Animator.SetFloat("Civil_Number", RandomRange.GetRandom(m_Civil_Variants.x, m_Civil_Variants.y));
    }

    public virtual void On_Fear_Changed(bool fear)
    {
        m_Animator.SetBool("Fear", fear);
    }
    public virtual bool Is_Idle()
    {
        return m_Animator.GetCurrentAnimatorStateInfo(0).IsName("IDLES");
    }
}
