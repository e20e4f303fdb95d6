using System.Collections.Generic;
using SuperTiled2Unity;
using UnityEngine;

/// <summary>
/// A fired bullet: it flies towards its target (or the target's last position) and on arrival
/// damages what it hits through Attack.Damage_Targets; with a spread every entity within that
/// radius is hit, without one only the first.
/// </summary>
public class Bullet_Logic : JsonSerializedMonoBehaviour
{
    [Tooltip("The unit that fired the bullet.")]
    [SerializeField, ReadOnly] protected Serialized_Identity_Reference m_Attacker;
    [Tooltip("The side the shooter fought for when firing.")]
    [SerializeField, ReadOnly] protected Ownership.Faction m_Controller;
    [Tooltip("The unit aimed at, or null for a position attack.")]
    [SerializeField, ReadOnly] protected Serialized_Identity_Reference m_Target;
    [Tooltip("Where the bullet flies to if the target is gone.")]
    [SerializeField, ReadOnly] protected Vector3 m_Target_Position;
    [Tooltip("World units per second.")]
    [SerializeField, ReadOnly] protected float m_Speed;
    [Tooltip("Radius of the area damaged on impact; 0 damages a single entity.")]
    [SerializeField, ReadOnly] protected float m_Spread;
    [SerializeField, ReadOnly] protected List<Health.Damage> m_Damage = new List<Health.Damage>();
    [SerializeField, ReadOnly] protected List<Identity.EntityType> m_Disabled_Types = new List<Identity.EntityType>();

    public virtual void Init_Bullet(Identity attacker, Ownership.Faction controller, Identity target_or_null, Vector3 target_position,
        float speed, float spread, List<Health.Damage> damage, List<Identity.EntityType> disabled_types)
    {
        m_Attacker = new Serialized_Identity_Reference(attacker);
        m_Controller = controller;
        m_Target = new Serialized_Identity_Reference(target_or_null);
        m_Target_Position = target_position;
        m_Speed = speed;
        m_Spread = spread;
        m_Damage = damage;
        m_Disabled_Types = disabled_types;
        Face(m_Target_Position);
    }

    protected virtual void FixedUpdate()
    {
        if (m_IsDeserializing)
        {
            return;
        }

        // A living target is followed; once it is gone the bullet goes on to where it was last.
        if (m_Target.Has())
        {
            m_Target_Position = m_Target.Get().Get_Sprite_Logic().Get_Collider().bounds.center;
        }

        Vector3 to_target = m_Target_Position - transform.position;
        to_target.z = 0f;
        float step = m_Speed * Time.fixedDeltaTime;

        if (to_target.sqrMagnitude > step * step)
        {
            transform.position += to_target.normalized * step;
            Face(m_Target_Position);
            return;
        }

        transform.position = new Vector3(m_Target_Position.x, m_Target_Position.y, transform.position.z);
        Hit();
    }

    protected virtual void Face(Vector3 position)
    {
        Vector2 direction = position - transform.position;
        if (direction != Vector2.zero)
        {
            transform.rotation = Quaternion.Euler(0f, 0f, Vector2.SignedAngle(Vector2.up, direction));
        }
    }

    protected virtual void Hit()
    {
        List<Collider2D> colliders_touched = new List<Collider2D>(
            Physics2D.OverlapCircleAll(transform.position, Mathf.Max(m_Spread, 0.01f), LayerNames.Get_LayerMask_All_Entities()));

        // A cap of 0 lets an area hit damage everyone inside it.
        Attack.Damage_Targets(m_Attacker.Get(), m_Controller, m_Target.Get(), false, m_Disabled_Types, colliders_touched,
            m_Spread > 0f ? 0 : 1, m_Damage, GetComponentInParent<SuperMap>());

        GUID_Manager.Destroy_Serialized(GetComponentInParent<SerializedPrefabInstance>());
    }
}
