using UnityEngine;

/// <summary>
/// Sprite of a worm: it plays the worm's digging in and out on the animator. The dig-out state's
/// Worm_Dug_Out_Behaviour tells the worm's Worm_Roaming once the dig-out has played.
/// </summary>
public class Sprite_Worm : Sprite_Logic
{
    public virtual void On_Dig_In()
    {
        m_Animator.SetTrigger("Dig_In");
    }

    public virtual void On_Dig_Out()
    {
        m_Animator.SetTrigger("Dig_Out");
    }
}
