/*
 * On start, hands its assigned clip to the shared menu music player.
 */
using UnityEngine;

public class MenuMusicTrack : MonoBehaviour {
  [SerializeField]
  protected AudioClip m_Track;

  public virtual void Start () {
    MenuMusicPlayer.Get ().Play (m_Track);
  }
}
