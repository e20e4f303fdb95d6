// Stand-in for UnityEngine.AudioSource and AudioClip (Unity is not available here). Nothing is heard:
// Play makes a source "playing" for its clip's length in game time (forever when looping), and prints
// a line for each clip it starts (the object's path, the clip, its pitch, the falloff's min and max
// distance, and whether it is muted), the text stand-in for the speakers.
// Written from Unity's documented behaviour for this project.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; } = 44100;
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        public float pitch = 1f;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_Time;

        public bool isPlaying { get { return m_Playing && isActiveAndEnabled; } }
        public float time { get { return m_Time; } set { m_Time = Mathf.Max(0f, value); } }
        public int timeSamples
        {
            get { return clip != null ? (int)(m_Time * clip.frequency) : 0; }
            set { m_Time = clip != null && clip.frequency > 0 ? (float)value / clip.frequency : 0f; }
        }

        internal override void Engine_Enable()
        {
            if (playOnAwake && clip != null) Play();
        }

        internal override void Engine_Disable() { m_Playing = false; }

        public void Play()
        {
            if (!isActiveAndEnabled || clip == null) return;
            if (m_Time >= clip.length) m_Time = 0f;
            m_Playing = true;
            string path = name;
            for (var parent = transform.parent; parent != null; parent = parent.parent) path = parent.name + "/" + path;
            Debug.Log(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Frame {0}: sound {1}: {2} (pitch {3:0.##}, min {4:0.##}, max {5:0.##}{6})",
                Time.frameCount, path, clip.name, pitch, minDistance, maxDistance, mute ? ", muted" : ""));
        }
        public void Pause() { m_Playing = false; }
        public void Stop() { m_Playing = false; m_Time = 0f; }

        internal static void Advance_All(float delta_time)
        {
            foreach (var source in Engine.Active_Components<AudioSource>())
            {
                if (!source.m_Playing || source.clip == null) continue;
                source.m_Time += delta_time * Mathf.Abs(source.pitch);
                if (source.m_Time < source.clip.length) continue;
                if (source.loop && source.clip.length > 0f) source.m_Time %= source.clip.length;
                else { source.m_Playing = false; source.m_Time = 0f; }
            }
        }
    }
}
