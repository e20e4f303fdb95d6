/*
 * Keeps the flame sprite on its sibling Bullet_Logic each frame, copying the position and snapping
 * the z rotation to 45-degree steps.
 */
using UnityEngine;

public class Sprite_Flame : MonoBehaviour
{
    protected virtual void Awake()
    {
        m_Logic_Transform = transform.parent.GetComponentInChildren<Bullet_Logic>().transform;
    }

    protected virtual void LateUpdate()
    {
        transform.position = m_Logic_Transform.position;
        // For example, a z of 100° gives 100/45 ≈ 2.22, which rounds to 2, so the sprite shows
        // 90°.
        transform.eulerAngles = new Vector3(0, 0, Mathf.Round(m_Logic_Transform.rotation.eulerAngles.z / 45) * 45);
    }

    protected Transform m_Logic_Transform;
}
