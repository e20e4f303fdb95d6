// Stand-in for UnityEngine.SceneManagement (Unity is not available here). A scene is built by the
// builder the host registered under its name (Engine.Register_Scene); LoadScene happens at the end
// of the frame as in Unity, and an unknown name is an error. Written from Unity's documented
// behaviour for this project.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal sealed class Scene_Data
    {
        static int s_Next_Handle = 1;
        public readonly int m_Handle = s_Next_Handle++;
        public readonly string m_Name;
        public readonly List<GameObject> m_Roots = new List<GameObject>();
        public bool m_IsLoaded = true;
        public Scene_Data(string name) { m_Name = name; }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// There is no progress or allowSceneActivation here, unlike Unity's AsyncOperation.
        /// </summary>
        public bool isDone { get; internal set; }
        public event Action<AsyncOperation> completed;
        internal void Complete()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    /// <summary>
    /// There is no path, buildIndex or IsValid here, unlike Unity's Scene.
    /// </summary>
    public struct Scene
    {
        internal readonly Scene_Data m_Data;
        internal Scene(Scene_Data data) { m_Data = data; }

        public string name { get { return m_Data?.m_Name; } }
        public int handle { get { return m_Data?.m_Handle ?? 0; } }
        public bool isLoaded { get { return m_Data != null && m_Data.m_IsLoaded; } }
        public GameObject[] GetRootGameObjects() { return m_Data?.m_Roots.Where(g => g != null).ToArray() ?? new GameObject[0]; }

        public override bool Equals(object other) { return other is Scene s && s.m_Data == m_Data; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        public static Scene GetActiveScene() { return new Scene(Engine.s_Active_Scene); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.Request_Load(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.Request_Load(sceneName, mode); }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Engine.Request_Unload(sceneName); }

        internal static void Raise_Loaded(Scene scene, LoadSceneMode mode) { sceneLoaded?.Invoke(scene, mode); }
        internal static void Raise_Unloaded(Scene scene) { sceneUnloaded?.Invoke(scene); }
        internal static void Reset() { sceneLoaded = null; sceneUnloaded = null; }
    }
}
