/*
 * Picks the portal's fixed sprite from its patrol point's flags. The point is found among the
 * parent's children at Awake, and the sprite is chosen once there, with the inactive state taking
 * precedence over the entrance and exit roles.
 */
using UnityEngine;

public class Sprite_SuperMap_Exit : Sprite_Logic
{
    [SerializeField] protected Sprite m_Sprite_Entrance;
    [SerializeField] protected Sprite m_Sprite_Exit;
    [SerializeField] protected Sprite m_Sprite_Entrance_And_Exit;
    [SerializeField] protected Sprite m_Sprite_Inactive;

    protected Patrol_Point_SuperMap_Exit m_Patrol_Point_SuperMap_Exit;

    public override void Awake()
    {
        base.Awake();

        m_Patrol_Point_SuperMap_Exit = transform.parent.GetComponentInChildren<Patrol_Point_SuperMap_Exit>();
        Update_Sprite(); // The portal's flags are set in the scene; nothing changes them while the game runs.
    }

    protected virtual void Update_Sprite()
    {
        if (!m_Patrol_Point_SuperMap_Exit.Is_Active())
        {
            m_SpriteRenderer.sprite = m_Sprite_Inactive;
            return;
        }

        bool is_entrance = m_Patrol_Point_SuperMap_Exit.Is_Entrance();
        bool is_exit = m_Patrol_Point_SuperMap_Exit.Is_Exit();
        // Both flags give the combined sprite and entrance alone gives the entrance sprite.
        // Otherwise the exit sprite is used, even when neither flag is set.
        m_SpriteRenderer.sprite = is_entrance && is_exit ? m_Sprite_Entrance_And_Exit : is_entrance ? m_Sprite_Entrance : m_Sprite_Exit;
    }
}
