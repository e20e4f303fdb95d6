/*
 * Counts a delay down each fixed step, fading the sprite's alpha toward zero near the end, then
 * removes the object through GUID_Manager. Init must run before Start_Serialized copies the delay
 * into the countdown.
 */
using UnityEngine;

public class Auto_Destroy : JsonSerializedMonoBehaviour {
  [Tooltip ("Destroy the gameObject this component is attached to after this amount of time.")]
  [SerializeField]
  protected float m_Destroy_Delay = 30;
  [Tooltip ("Number of seconds remaining until the delay ran out.")]
  [SerializeField] [ReadOnly]
  protected float m_Delay_Remaining;
  [Tooltip ("The object starts to become transparent after this amount of time.")]
  [SerializeField]
  protected float m_Fade_Delay = 20;

  protected SpriteRenderer m_SpriteRenderer;

  public virtual void Init (float destroy_delay, float fade_delay) {
    m_Destroy_Delay = destroy_delay;
    m_Fade_Delay = fade_delay;
  }

  protected virtual void Awake () {
    m_SpriteRenderer = GetComponent<SpriteRenderer> ();
  }

  protected override void Start_Serialized () {
    base.Start_Serialized ();
    m_Delay_Remaining = m_Destroy_Delay;
  }

  protected virtual void FixedUpdate () {
    if (m_IsDeserializing) return;

    m_Delay_Remaining -= Time.fixedDeltaTime;
    if (m_Delay_Remaining <= 0) {
      GUID_Manager.Destroy_Serialized (this);
    } else if (m_Delay_Remaining <= m_Destroy_Delay - m_Fade_Delay) {
      m_SpriteRenderer.color = new Color (m_SpriteRenderer.color.r, m_SpriteRenderer.color.g, m_SpriteRenderer.color.b, m_Delay_Remaining / (m_Destroy_Delay - m_Fade_Delay));
    }
  }
}
