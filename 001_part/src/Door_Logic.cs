/*
 * Keeps a door's animator, blocking collider, pathfinding graph and sound in step. Open_Door and
 * Close_Door only fire animator triggers and play the sound. The opened flag and collider change
 * only when On_Door_Opened or On_Door_Closed is called.
 */
using UnityEngine;

/// <summary>
/// This controls the door sprite, rigidbody and its audio.
/// </summary>
public class Door_Logic : JsonSerializedMonoBehaviour
{
  [SerializeField]
  [ReadOnly]
  protected bool m_Opened;

  protected Animator m_Animator;
  protected Rigidbody2D m_Rigidbody2D;
  /// <summary>
  /// Cached once in Awake and used for every graph update.
  /// </summary>
  protected Bounds m_Bounds;
  protected AudioSource m_AudioSource;

  protected virtual void Awake()
  {
    m_AudioSource = transform.parent.GetComponentInChildren<AudioSource>();
    m_Animator = transform.parent.GetComponentInChildren<Animator>();
    m_Rigidbody2D = transform.parent.GetComponentInChildren<Rigidbody2D>();
    m_Bounds = m_Rigidbody2D.GetComponent<Collider2D>().bounds;
  }

  protected override void Start_Serialized()
  {
    base.Start_Serialized();

    // After loading, force triggers with Update(0) put the animator straight into the saved state.
    m_Animator.SetTrigger(m_Opened ? "Door_Force_Open" : "Door_Force_Close");
    m_Animator.Update(0);
  }

  public virtual void Open_Door()
  {
    m_Animator.SetTrigger("Door_Open");

    // m_Opened still holds the previous state here, so the sound plays only when the door is
    // currently closed.
    if (!m_Opened)
    {
      Play_Audio();
    }
  }

  public virtual void Close_Door()
  {
    m_Animator.SetTrigger("Door_Close");

    if (m_Opened)
    {
      Play_Audio();
    }
  }

  public virtual void On_Door_Opened()
  {
    Set_Opened(true);
  }

  public virtual void On_Door_Closed()
  {
    Set_Opened(false);
  }

  protected virtual void Set_Opened(bool opened)
  {
    m_Opened = opened;
    // An open door stops simulating its rigidbody, taking the collider out of physics before the
    // graph is rescanned over the cached bounds.
    m_Rigidbody2D.simulated = !opened;

    // Skipped when no pathfinding instance is active.
    if (AstarPath.active != null)
    {
      AstarPath.active.UpdateGraphs(m_Bounds);
    }
  }

  protected virtual void Play_Audio()
  {
    Sound3DController.Set_AudioSource_Distance(m_AudioSource);
    m_AudioSource.timeSamples = 0;
    m_AudioSource.Play();
  }
}
