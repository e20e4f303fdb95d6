/*
 * Sets a fresh random attack variant each time an attack starts.
 */
using UnityEngine;

public class Sprite_Commando : Sprite_Logic
{
    protected virtual void On_Attack_Start()
    {
        // Each attack gets a new value between 0 and 1.
        m_Animator.SetFloat("Attack_Variant", RandomRange.GetRandom(0f, 1f));
    }
}
