/*
 * Plays the VideoPlayer's clip once on entry while pausing menu music. It moves to the next scene
 * when playback ends or errors, or when Escape is pressed on a clip seen before. Finishing a clip
 * for the first time records it as seen. Without a clip, it switches at once.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VideoPlayer_SceneSwitcher : MonoBehaviour {

	[SerializeField]
	private string m_NextScene;

  protected bool m_HasSeen;

  protected bool m_Started;

  protected VideoPlayer m_VideoPlayer;


  protected virtual void Awake () {
    Cursor.visible = false;
    m_VideoPlayer = GetComponent<VideoPlayer>();

    m_VideoPlayer.started += VideoStarted;
    m_VideoPlayer.errorReceived += VideoError;
    
    m_HasSeen = Video_Seen.Has_Seen_Video (m_VideoPlayer.clip);

    if (m_VideoPlayer.clip != null ) {
      MenuMusicPlayer.Get ().Pause ();
      m_VideoPlayer.Play();
    }
    else {
      SwitchScene();
    }
	}


  protected virtual void VideoStarted (VideoPlayer source) {
    m_Started = true;
  }


  protected virtual void VideoCompleted () {
    if ( !m_HasSeen ) {
      Video_Seen.Mark_Video_As_Seen ( m_VideoPlayer.clip );
    }
    
  	SwitchScene ();
  }


  protected virtual void VideoError (VideoPlayer source, string message) {
    SwitchScene ();
  }


	protected virtual void LateUpdate () {
    // Waits for the started event, since isPlaying is still false before playback begins.
    if ( m_Started && !m_VideoPlayer.isPlaying )  {
      VideoCompleted ();
    }

    // Allow the player to exit the video they have seen before.
    else if ( m_HasSeen && Input.GetKeyDown (KeyCode.Escape) ) {
      SwitchScene ();
    }
	}


  protected virtual void SwitchScene () {
    // Removing the component first stops LateUpdate from triggering a second switch in later
    // frames.
    Destroy (this);
    MenuMusicPlayer.Get().Play ();
    SceneManager.LoadScene (m_NextScene);
  }
}
