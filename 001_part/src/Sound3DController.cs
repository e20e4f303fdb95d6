/*
 * Scales 3D audio falloff to the main camera's orthographic size. The camera is cached in a static
 * field during Awake.
 */
using UnityEngine;

public class Sound3DController : MonoBehaviour {
    protected const float m_MinDistanceFactor = 1.25F;
    protected const float m_MaxDistanceFactor = 2F;
    protected static Camera m_Camera_Main;

    protected virtual void Awake() {
        m_Camera_Main = Camera.main;
    }

    public static void Set_AudioSource_Distance(AudioSource audio_source) {
        // Example: an orthographicSize of 8 gives a maxDistance of 16 and a minDistance of 10.
        audio_source.maxDistance = m_MaxDistanceFactor * m_Camera_Main.orthographicSize;
        audio_source.minDistance = m_MinDistanceFactor * m_Camera_Main.orthographicSize;
    }
}
