/*
 * Each fixed step outside deserialization, removes the Animator through GUID_Manager once layer
 * 0's current state has played past one full length.
 */
using UnityEngine;

public class Auto_Destroy_Animator : JsonSerializedMonoBehaviour {
  protected Animator m_Animator;

  protected virtual void Awake () {
    m_Animator = GetComponent<Animator> ();
  }

  protected virtual void FixedUpdate () {
    if (!m_IsDeserializing) {
      if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime > 1) {
        GUID_Manager.Destroy_Serialized (m_Animator);
        return;
      }
    }
  }
}
