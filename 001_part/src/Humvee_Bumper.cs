/*
 * Kills entities that a moving vehicle drives into. The component sits on a child of the vehicle:
 * Awake reads Identity from the parent and the other components from that Identity's object. While
 * another collider stays in the trigger, OnTriggerStay2D checks that the vehicle is driving toward
 * a destination. If Can_Run_Over agrees, it sets the touched entity's health to zero with the
 * vehicle as attacker. On_Death disables the bumper, and On_Ownership_Change moves it onto the
 * attack detector layer.
 */
using System.Collections.Generic;

using Pathfinding;

using UnityEngine;

public class Humvee_Bumper : MonoBehaviour
{
    /// <summary>
    /// Only entities whose Identity type appears here can be run over. The list can be edited per
    /// prefab.
    /// </summary>
    [Tooltip("The Humvee will be able to run over entities of these types.")]
    [SerializeField]
    protected List<Identity.EntityType> m_Run_Over_Types = new List<Identity.EntityType>()
    {
        Identity.EntityType.Soldier,
        Identity.EntityType.Commando,
        Identity.EntityType.Dog,
        Identity.EntityType.Engineer,
        Identity.EntityType.Civil,
        Identity.EntityType.Worm,
        Identity.EntityType.Mutant,
        Identity.EntityType.SoldierBazooka,
        Identity.EntityType.Screamer,
        Identity.EntityType.BrainSpider,
        Identity.EntityType.Noyi,
        Identity.EntityType.Spy,
        Identity.EntityType.Grenadier
    };


    protected Identity m_Identity;
    protected Movement m_Movement;
    protected AIDestinationQueueSetter m_AIDestinationQueueSetter;
    protected AIPath m_AIPath;
    protected Attack m_Attack;
    protected Ownership m_Ownership;


    protected virtual void Awake()
    {
        m_Identity               = transform.parent.GetComponent<Identity>();
        m_AIDestinationQueueSetter = m_Identity.GetComponent<AIDestinationQueueSetter>();
        m_AIPath                 = m_Identity.GetComponent<AIPath>();
        m_Attack                 = m_Identity.GetComponent<Attack>();
        m_Ownership              = m_Identity.GetComponent<Ownership>();
        m_Movement			= m_Identity.GetComponent<Movement>();
    }

    protected virtual void On_Death(bool silent)
    {
        enabled = false;
    }

	protected virtual void OnTriggerStay2D(Collider2D collision)
	{
		// Skips contact while deserializing, after death, for layer pairs set to ignore each
		// other, with no destination, or with zero max speed, as for a stopped unit.
		if (SerializedMonoBehaviour.m_IsDeserializing 
			|| !enabled
			|| Physics2D.GetIgnoreLayerCollision(collision.gameObject.layer, gameObject.layer)
			|| m_AIDestinationQueueSetter.target == null 
			|| m_AIPath.maxSpeed == 0)
		{
			return;
		}

		// The touched collider sits under the entity's root, so Health is searched from that
		// collider's parent downward.
		Health target = collision.transform.parent.GetComponentInChildren<Health>();
		if (target != null && Can_Run_Over(target))
		{
            target.Set_Health(0, m_Identity, false);
		}
	}

	protected virtual void On_Ownership_Change()
	{
		gameObject.layer = m_Attack.Get_Detector_Layer();
	}

	protected virtual bool Can_Run_Over(Health health)
	{
        // The vehicle must move faster than half its max speed. With max speed 4 the limit is 2,
        // compared squared: a velocity of exactly 2 (square 4) does not kill.
        float minSpeed = m_Movement.Get_Max_Speed() / 2;
        if (m_AIPath.velocity.sqrMagnitude <= minSpeed * minSpeed)
        {
            return false;
        }

        // Rejects targets that are invulnerable, that lack Ownership, that share the vehicle's
        // Ownership or controller, that lack Identity, or whose type is not listed.
        if (!health.Is_Vulnerable()
            || !health.TryGetComponent(out Ownership ownership) 
            || m_Ownership == ownership
            || ownership.Get_Controller() == m_Ownership.Get_Controller()
            || !health.TryGetComponent(out Identity identity)
            || !m_Run_Over_Types.Contains(identity.Get_Unit_Type()))
        {
            return false;
        }
        return true;
	}
}
