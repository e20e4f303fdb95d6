using UnityEngine;

// This script disables a gameobject which must be of the
// _Current hierarchy item type after the audio clip is finished playing
public class Destroy_Sound : JsonSerializedMonoBehaviour
{
  [SerializeField]
  [ReadOnly]
  protected Serialized_AudioSource_Reference m_AudioSource = new Serialized_AudioSource_Reference();
  [SerializeField]
  [ReadOnly]
  protected Serialized_GameObject_Reference m_DestoyObject = new Serialized_GameObject_Reference();

  /// <summary>
  /// This method sets the audio source which the sprite is playing
  /// </summary>
  /// 
  public virtual void InitializeDestroy(AudioSource audio_source, SerializedGameObject destoy_object)
  {
    m_AudioSource.Set(audio_source);
    m_DestoyObject.Set(destoy_object);
  }
  
  protected virtual void LateUpdate()
  {
    /// <summary>
    /// This condition checks to see whether the audio source is playing the clip and
    /// whether a reference to the gameobject was set, if not do nothing.
    /// </summary>
    if (!Scene_Serializer.m_Switching_Scenes &&
        !m_AudioSource.Get().isPlaying &&
        m_DestoyObject.Has())
    {
      GUID_Manager.Destroy_Serialized(m_DestoyObject.Get());
    }
  }
}
