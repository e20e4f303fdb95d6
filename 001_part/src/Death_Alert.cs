using UnityEngine;

/// <summary>
/// In case an entity dies, alert nearby units of the same controller on the same map
/// by calling On_Death_Alert on their enemy detectors which cover the death position.
/// </summary>
public class Death_Alert : MonoBehaviour
{
  [SerializeField]
  protected float m_Death_Alert_Radius = 0.85f;

  protected Identity m_Identity;
  protected Ownership m_Ownership;

  protected virtual void Awake()
  {
    m_Identity = GetComponent<Identity>();
    m_Ownership = GetComponent<Ownership>();
  }

  protected virtual void On_Death_Attacker(Identity attacker)
  {
    // No action necessary if no propagation has been set to any other units.
    if (m_Death_Alert_Radius == 0f)
    {
      return;
    }

    // Make all sprites of the controller's entities aware of the death up to m_Death_Alert_Radius.
    foreach (Collider2D collider in Physics2D.OverlapCircleAll(transform.position, m_Death_Alert_Radius, LayerMask.GetMask(LayerCollisionMatrix.m_Entity_Layer[m_Ownership.Get_Controller()])))
    {
      Sprite_Logic sprite_logic_target;
      if (collider.TryGetComponent(out sprite_logic_target) &&
        // Make sure the sprite is not the owner itself.
        sprite_logic_target.m_Identity != m_Identity &&
        // Make sure that the sprite is not in a more ground/above layer.
        sprite_logic_target.m_Identity.Get_SuperMap() == m_Identity.Get_SuperMap())
      {
        Enemy_Detector radar = sprite_logic_target.m_Identity.GetComponentInChildren<Enemy_Detector>();

        if (radar == null)
        {
          continue;
        }

        // Check to see if the entity is in bounds with the collision box of the entity.
        foreach (Collider2D collider_target in radar.GetComponents<Collider2D>())
        {
          if (collider_target.OverlapPoint(transform.position))
          {
            radar.On_Death_Alert(attacker);
            // Civilians are told of the death too, and may fear it (Civil_Logic.On_Nearby_Death).
            sprite_logic_target.m_Identity.gameObject.SendMessage("On_Nearby_Death", m_Identity, SendMessageOptions.DontRequireReceiver);

            // Only process one detector.
            break;
          }
        }
      }
    }
  }

  protected virtual void OnDrawGizmosSelected()
  {
    Gizmos.color = Color.magenta;
    Gizmos.DrawWireSphere(transform.position, m_Death_Alert_Radius);
  }
}
