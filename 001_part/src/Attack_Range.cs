/*
 * Implements a ranged attack. Init_Attack_Range stores damage, rate, bullet speed and spread. Each
 * performed attack spawns the bullet prefab under the map's entity spawn and initializes it with
 * those values plus the shooter, controller and target. Until init runs, bullets get an empty
 * damage list and zero speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Attack_Range : Attack
{
	[Tooltip("This is the bullet that the unit will fire.")]
	[SerializeField]
	protected GameObject m_Bullet_Prefab;
	protected float m_Bullet_Speed;
	protected float m_Bullet_Spread;

	protected List<Health.Damage> m_Damage = new List<Health.Damage>();

	#region Main Functions

	public virtual void Init_Attack_Range(List<Health.Damage> damage, float attack_rate, float bullet_speed, float bullet_spread)
	{
		// Stored by reference, so the caller's list is the one every bullet receives.
		m_Damage = damage;
		m_Attack_Rate = attack_rate;

		m_Bullet_Speed = bullet_speed;

		m_Bullet_Spread = bullet_spread;
	}

	#endregion

	#region Other Functions

	protected virtual void On_Attack_Perform()
	{
		Fire_Bullet();
	}

	protected virtual void Fire_Bullet()
	{
		Component spawn = m_Identity.Get_SuperMap_Controller().Get_EntitySpawn();

		Component bullet = GUID_Manager.Instantiate_Serialized(m_Bullet_Prefab, Get_Muzzle_Position(), Quaternion.identity, spawn.transform);
		// The true argument lets this also find the component on inactive children.
		Bullet_Logic bullet_Logic = bullet.GetComponentInChildren<Bullet_Logic>(true);

        if (bullet_Logic == null)
        {
			Debug.LogError("Invalid bullet shot!", gameObject);
            return;
        }

		bullet_Logic.Init_Bullet(m_Identity, m_Ownership.Get_Controller(), m_Attack_Target.Get(), Get_Target_Position(), m_Bullet_Speed, m_Bullet_Spread, m_Damage, m_Disabled_Attack_Types);
	}

	#endregion
}
