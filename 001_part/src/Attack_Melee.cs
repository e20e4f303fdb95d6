/*
 * Close-range attack: the damage list and attack rate are injected from outside, and when an
 * attack is performed it damages at most one hostile unit touching the fire zone.
 */
using System.Collections.Generic;
using UnityEngine;

public class Attack_Melee : Attack
{
    protected List<Health.Damage> m_Damage = new List<Health.Damage>();

    public virtual void Init_Attack_Melee(List<Health.Damage> damage, float attack_rate)
    {
        m_Damage = damage;
        m_Attack_Rate = attack_rate;
    }

    protected virtual void On_Attack_Perform()
    {
        List<Collider2D> colliders_touched = new List<Collider2D>(1);
        m_Fire_Zone_Rigidbody2D.OverlapCollider(m_ContactFilter2D, colliders_touched);
        // Friendly fire is off and the cap is 1, so only the current target is hit if it is
        // touching; otherwise the first qualifying collider is hit.
        Damage_Targets(m_Identity, m_Ownership.Get_Controller(), m_Attack_Target.Get(), false,
            m_Disabled_Attack_Types, colliders_touched, 1, m_Damage, m_Identity.Get_SuperMap());
    }
}
