// Stand-in for UnityEngine.Video (Unity is not available here): a VideoPlayer plays its clip's
// length in game time, raising started on its first frame and loopPointReached at the end; nothing
// is shown. Written from Unity's documented behaviour for this project.
using System;

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public string originalPath { get; private set; }
        public double length { get; private set; }

        /// <summary>What the host makes for a video file of the project.</summary>
        public static VideoClip Create(string original_path, double length)
        {
            return new VideoClip { name = System.IO.Path.GetFileNameWithoutExtension(original_path), originalPath = original_path, length = length };
        }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public event EventHandler started;
        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;

        public VideoClip clip;
        public bool playOnAwake = true;
        public bool isLooping;
        [NonSerialized] bool m_Playing;
        [NonSerialized] bool m_Started;
        [NonSerialized] double m_Time;

        public bool isPlaying { get { return m_Playing; } }

        internal override void Engine_Enable()
        {
            if (playOnAwake && clip != null) Play();
        }

        internal override void Engine_Disable() { Stop(); }

        public void Play()
        {
            if (clip == null)
            {
                errorReceived?.Invoke(this, "No clip to play");
                return;
            }
            if (m_Playing) return;
            m_Playing = true;
            m_Started = false;
        }
        public void Stop() { m_Playing = false; m_Time = 0.0; }

        internal static void Advance_All(float delta_time)
        {
            foreach (var player in Engine.Active_Components<VideoPlayer>())
            {
                if (!player.m_Playing) continue;
                if (!player.m_Started)
                {
                    player.m_Started = true;
                    player.started?.Invoke(player);
                    continue;
                }
                player.m_Time += delta_time;
                if (player.m_Time < player.clip.length) continue;
                player.loopPointReached?.Invoke(player);
                if (player.isLooping) player.m_Time = 0.0;
                else player.Stop();
            }
        }
    }
}
