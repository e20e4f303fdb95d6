/*
 * Hidden soldier ranged attack: an attack can start only when the base attack gap has passed and
 * the sibling Sprite_Soldier_Hidden also allows it.
 */
using UnityEngine;

public class Attack_Soldier_Hidden : Attack_Range
{
    protected Sprite_Soldier_Hidden m_Sprite_Soldier_Hidden;

    protected override void Awake()
    {
        base.Awake();
        m_Sprite_Soldier_Hidden = transform.parent.GetComponentInChildren<Sprite_Soldier_Hidden>();
    }

    protected override bool Can_Attack()
    {
        return base.Can_Attack() && m_Sprite_Soldier_Hidden.Can_Attack();
    }
}
