/*
 * Lets an AI-controlled unit start attacking a unit that stays inside a child trigger. It does
 * nothing while the unit is player controlled, already has a target in range, is running a forced
 * patrol action or is stopping an attack. On a viable auto-attack target, it calls
 * Remember_Attack_Target, broadcasts On_Stop_Task to the unit's hierarchy and attacks the new
 * unit.
 */
using UnityEngine;

public class Immediate_Target : MonoBehaviour
{
    protected Attack m_Attack;
    protected Ownership m_Ownership;
    protected Patrol_Point_Processor m_Patrol_Point_Processor;

    protected virtual void Awake()
    {
        // Attack sits on the parent, and Ownership and Patrol_Point_Processor are read from that
        // same object; the patrol processor may be absent.
        m_Attack = transform.parent.GetComponent<Attack>();
        m_Ownership = m_Attack.GetComponent<Ownership>();
        m_Patrol_Point_Processor = m_Attack.GetComponent<Patrol_Point_Processor>();
    }

    protected virtual void On_Death(bool silent) => enabled = false;

    protected virtual void OnTriggerStay2D(Collider2D collider)
    {
        if (SerializedMonoBehaviour.m_IsDeserializing)
            return;

        if (!enabled)
            return;

        if (Physics2D.GetIgnoreLayerCollision(collider.gameObject.layer, gameObject.layer))
            return;

        if (m_Ownership.Is_Controlled_By_Player())
            return;

        if (m_Attack.Has_Attack_Target_In_Range())
            return;

        if (m_Patrol_Point_Processor != null && m_Patrol_Point_Processor.Is_Processing_Forced_Action())
            return;

        if (m_Attack.Is_Stopping_Attack())
            return;

        if (collider.TryGetComponent(out Sprite_Logic sprite_logic) && m_Attack.Is_Viable_Target(sprite_logic.m_Identity) && m_Attack.Auto_Attack(sprite_logic.m_Identity))
        {
            m_Attack.Remember_Attack_Target();
            m_Attack.transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
            m_Attack.Attack_Unit(sprite_logic.m_Identity);
        }
    }
}
