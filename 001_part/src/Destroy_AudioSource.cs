/*
 * Polls the assigned AudioSource after each frame's updates and removes both it and this component
 * once it has stopped playing.
 */
using UnityEngine;

public class Destroy_AudioSource : MonoBehaviour 
{
    public AudioSource m_AudioSource;

    protected virtual void LateUpdate()
    {
        // Destroy the audiosource when finished playing.
        if (!m_AudioSource.isPlaying)
        {
            Destroy(m_AudioSource);
            Destroy(this);
        }
    }
}
