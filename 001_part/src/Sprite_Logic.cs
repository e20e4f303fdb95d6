using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The visible part of an entity: the sprite object next to the unit's logic object, with the
/// entity's collider, renderer and animator. It follows the logic object, keeps its collider on the
/// entity layer of whoever controls the unit, and stays behind as the corpse when the unit dies.
/// </summary>
public class Sprite_Logic : JsonSerializedMonoBehaviour
{
    [Tooltip("Graphical and acoustical props spawned where the entity dies, one of each list at random.")]
    [SerializeField]
    protected List<EntitySpawn.Spawn_Prefab> m_Death_Prefabs = new List<EntitySpawn.Spawn_Prefab>();

    /// <summary>
    /// Found in Awake, so it is not saved.
    /// </summary>
    [System.NonSerialized]
    public Identity m_Identity;

    protected Animator m_Animator;
    protected SpriteRenderer m_SpriteRenderer;
    protected Ownership m_Ownership;
    protected Collider2D m_Collider;

    /// <summary>
    /// Identity calls this before Unity does, so everything here may run twice.
    /// </summary>
    public virtual void Awake()
    {
        m_Identity = transform.parent.GetComponentInChildren<Identity>(true);
        m_Ownership = m_Identity.GetComponent<Ownership>();
        m_Animator = GetComponent<Animator>();
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_Collider = GetComponent<Collider2D>();
    }

    public virtual Collider2D Get_Collider()
    {
        return m_Collider;
    }

    /// <summary>
    /// The logic object moves, the sprite follows it.
    /// </summary>
    protected virtual void LateUpdate()
    {
        if (m_Identity != null)
        {
            transform.position = m_Identity.transform.position;
        }
    }

    public virtual void On_Ownership_Change(Ownership.Faction owner)
    {
        Recompute_Layer();
    }

    protected virtual void On_Start_Mind_Controlled() => Recompute_Layer();

    protected virtual void On_Stop_Mind_Controlled() => Recompute_Layer();

    /// <summary>
    /// Detectors and alerts find entities by the entity layer of their controller.
    /// </summary>
    protected virtual void Recompute_Layer()
    {
        gameObject.layer = LayerMask.NameToLayer(LayerCollisionMatrix.m_Entity_Layer[m_Ownership.Get_Controller()]);
    }

    protected override void On_Death(bool silent)
    {
        base.On_Death(silent);

        Death(silent);
    }

    /// <summary>
    /// The sprite stays as a corpse on its owner's corpse layer, where it is no longer seen as an
    /// entity.
    /// </summary>
    protected virtual void Death(bool silent)
    {
        gameObject.layer = LayerMask.NameToLayer(LayerNames.Get_Corpse_Layer(m_Ownership.Get_Owner()));

        if (!silent)
        {
            m_Identity.Get_SuperMap_Controller().Get_EntitySpawn().Spawn_Prefabs(m_Death_Prefabs, transform.position);
        }
    }
}
