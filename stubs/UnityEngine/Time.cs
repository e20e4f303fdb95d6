// Stand-in for UnityEngine.Time (Unity is not available here): frames of fixed length, fixed steps
// of fixedDeltaTime in scaled time, timeScale, and unscaled time that always advances. Written from
// Unity's documented behaviour for this project.
namespace UnityEngine
{
    public static class Time
    {
        static float s_Time, s_Delta_Time, s_Unscaled_Time, s_Fixed_Time;
        static bool s_In_Fixed_Step;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float time { get { return s_In_Fixed_Step ? s_Fixed_Time : s_Time; } }
        public static float deltaTime { get { return s_In_Fixed_Step ? fixedDeltaTime : s_Delta_Time; } }
        public static float fixedTime { get { return s_Fixed_Time; } }
        public static float unscaledTime { get { return s_Unscaled_Time; } }

        internal static void Reset()
        {
            s_Time = s_Delta_Time = s_Unscaled_Time = s_Fixed_Time = 0f;
            s_In_Fixed_Step = false;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        internal static void Begin_Frame(float frame_length)
        {
            frameCount++;
            s_Unscaled_Time += frame_length;
            s_Delta_Time = frame_length * timeScale;
            s_Time += s_Delta_Time;
        }

        /// <summary>True while another fixed step fits into the scaled time of this frame.</summary>
        internal static bool Next_Fixed_Step()
        {
            if (fixedDeltaTime <= 0f || s_Fixed_Time + fixedDeltaTime > s_Time + 1e-6f) return false;
            s_Fixed_Time += fixedDeltaTime;
            s_In_Fixed_Step = true;
            return true;
        }

        internal static void End_Fixed_Steps() { s_In_Fixed_Step = false; }
    }
}
