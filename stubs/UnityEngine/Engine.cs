// Stand-in for the Unity engine's own runtime (Unity is not available here): the object registry,
// activation and messages, the player loop, scene loading and destruction. This is the part of the
// stand-in that the host program (Host/) drives: it registers scene builders and assets, feeds input
// and calls Step() once a frame. Written from Unity's documented behaviour for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The length of one frame of the player loop.</summary>
        public const float Frame_Length = 1f / 60f;

        internal static readonly List<Scene_Data> s_Loaded_Scenes = new List<Scene_Data>();
        internal static Scene_Data s_Active_Scene;
        internal static Scene_Data Dont_Destroy_On_Load_Scene;
        static Scene_Data s_Building;
        static int s_Asset_Mode;
        static int s_Activation_Suspended;
        static readonly Dictionary<string, Action> s_Scene_Builders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation operation, bool unload)> s_Scene_Requests = new List<(string, LoadSceneMode, AsyncOperation, bool)>();

        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Component> s_Components = new List<Component>();
        static readonly List<Object> s_Pending_Destroy = new List<Object>();
        static readonly List<(Object obj, float time)> s_Delayed_Destroy = new List<(Object, float)>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

        /// <summary>Set by Application.Quit; the host ends its loop after the frame.</summary>
        public static bool Quit_Requested { get; internal set; }
        public static string Persistent_Data_Path { get; set; } = "";
        public static string Product_Name { get; set; } = "Game";
        public static int Screen_Width { get; set; } = 1920;
        public static int Screen_Height { get; set; } = 1080;
        /// <summary>The texture of the last Cursor.SetCursor.</summary>
        public static Texture2D Cursor_Texture { get; internal set; }

        static Engine() { Reset(); }

        /// <summary>Destroys every object and scene and starts over with one empty scene.</summary>
        public static void Reset()
        {
            foreach (var o in Object.s_Live.Values.ToList()) o.Mark_Destroyed();
            Object.s_Live.Clear();
            s_Loaded_Scenes.Clear();
            s_Scene_Requests.Clear();
            s_Behaviours.Clear();
            s_Components.Clear();
            s_Pending_Destroy.Clear();
            s_Delayed_Destroy.Clear();
            s_Coroutines.Clear();
            s_Resources.Clear();
            s_Scene_Builders.Clear();
            s_Asset_Mode = 0;
            s_Activation_Suspended = 0;
            s_Building = null;
            Quit_Requested = false;
            Cursor_Texture = null;
            Cursor.visible = true;
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            Array.Clear(LayerMask.s_Names, 0, LayerMask.s_Names.Length);
            SceneManager.Reset();
            Dont_Destroy_On_Load_Scene = new Scene_Data("DontDestroyOnLoad");
            s_Active_Scene = new Scene_Data("");
            s_Loaded_Scenes.Add(s_Active_Scene);
            s_Loaded_Scenes.Add(Dont_Destroy_On_Load_Scene);
        }

        // ------------------------------------------------------------------ host set-up

        public static void Register_Scene(string name, Action build) { s_Scene_Builders[name] = build; }
        /// <summary>Names a layer, as the project's tag and layer settings do.</summary>
        public static void Set_Layer_Name(int layer, string name) { LayerMask.s_Names[layer] = name; }
        /// <summary>Makes an asset that Resources.Load finds under the path.</summary>
        public static void Register_Resource(string path, Object asset) { s_Resources[path] = asset; }
        internal static Object Find_Resource(string path) { return s_Resources.TryGetValue(path, out var o) ? o : null; }

        /// <summary>Runs build with new GameObjects made as assets (prefabs): in no scene, never awake.</summary>
        public static T Make_Asset<T>(Func<T> build)
        {
            s_Asset_Mode++;
            try { return build(); }
            finally { s_Asset_Mode--; }
        }

        /// <summary>Loads the first scene at once, as the player does at start.</summary>
        public static void Load_First_Scene(string name)
        {
            if (!s_Scene_Builders.ContainsKey(name)) throw new ArgumentException("No scene named " + name);
            Load_Now(name, LoadSceneMode.Single, null);
        }

        // ------------------------------------------------------------------ registry

        internal static Scene_Data Scene_For_New_Object()
        {
            if (s_Asset_Mode > 0) return null;
            return s_Building ?? s_Active_Scene;
        }

        internal static bool Activation_Suspended { get { return s_Activation_Suspended > 0; } }

        internal static void Component_Added(Component component)
        {
            if (component is MonoBehaviour behaviour) s_Behaviours.Add(behaviour);
            else s_Components.Add(component);
        }

        internal static IEnumerable<GameObject> Loaded_Roots()
        {
            return s_Loaded_Scenes.Where(s => s.m_IsLoaded).SelectMany(s => s.m_Roots.ToList()).Where(g => g != null);
        }

        internal static IEnumerable<GameObject> All_Loaded_GameObjects()
        {
            foreach (var root in Loaded_Roots())
            {
                foreach (var go in Descendants(root)) yield return go;
            }
        }

        static IEnumerable<GameObject> Descendants(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.m_Children.ToList())
            {
                foreach (var go in Descendants(child.gameObject)) yield return go;
            }
        }

        internal static IEnumerable<Object> Find_Objects(Type type, bool include_inactive)
        {
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                return All_Loaded_GameObjects().Where(g => include_inactive || g.activeInHierarchy).ToList();
            }
            if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
            {
                return All_Loaded_GameObjects().Where(g => include_inactive || g.activeInHierarchy)
                                               .SelectMany(g => g.Components_Of(type)).Cast<Object>().ToList();
            }
            return Object.s_Live.Values.Where(o => type.IsInstanceOfType(o)).OrderBy(o => o.GetInstanceID()).ToList();
        }

        /// <summary>The live, active, enabled components of a type, in creation order.</summary>
        internal static List<T> Active_Components<T>() where T : Behaviour
        {
            var list = new List<T>();
            foreach (var c in s_Components) if (c is T t && t.isActiveAndEnabled) list.Add(t);
            foreach (var c in s_Behaviours) if (c is T t && t.isActiveAndEnabled) list.Add(t);
            return list;
        }

        // ------------------------------------------------------------------ activation

        internal static void Activate_Component(Component component)
        {
            if (component.m_Destroyed || !component.gameObject.activeInHierarchy) return;
            if (component is Behaviour behaviour)
            {
                if (!behaviour.m_Awoken)
                {
                    behaviour.m_Awoken = true;
                    if (behaviour is MonoBehaviour) Send(behaviour, "Awake");
                    else behaviour.Engine_Awake();
                }
                if (behaviour.enabled && !behaviour.m_Enabled_Called && !behaviour.m_Destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.m_Enabled_Called = true;
                    if (behaviour is MonoBehaviour) Send(behaviour, "OnEnable");
                    else behaviour.Engine_Enable();
                }
            }
        }

        static void Activate_Tree(GameObject go)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (var component in go.m_Components.ToList()) Activate_Component(component);
            foreach (var child in go.transform.m_Children.ToList()) Activate_Tree(child.gameObject);
        }

        static void Deactivate_Tree(GameObject go)
        {
            foreach (var component in go.m_Components.ToList()) Disable_Component(component);
            foreach (var child in go.transform.m_Children.ToList())
            {
                if (child.gameObject.activeSelf) Deactivate_Tree(child.gameObject);
            }
        }

        static void Disable_Component(Component component)
        {
            if (component is Behaviour behaviour && behaviour.m_Enabled_Called)
            {
                behaviour.m_Enabled_Called = false;
                if (behaviour is MonoBehaviour mono)
                {
                    Send(mono, "OnDisable");
                    // The coroutines are stopped both when the GameObject is deactivated and when
                    // the behaviour is only disabled, because Enabled_Changed also comes through
                    // here. Unity differs: it stops a MonoBehaviour's coroutines when its
                    // GameObject is deactivated or the behaviour is destroyed, but not when
                    // `enabled` is merely set to false.
                    foreach (var coroutine in mono.m_Coroutines.ToList()) coroutine.Stop();
                }
                else behaviour.Engine_Disable();
            }
        }

        internal static void Active_Changed(GameObject go, bool was_active)
        {
            if (Activation_Suspended) return;
            bool now_active = go.activeInHierarchy;
            if (!was_active && now_active) Activate_Tree(go);
            else if (was_active && !now_active) Deactivate_Tree(go);
        }

        internal static void Enabled_Changed(Behaviour behaviour)
        {
            if (Activation_Suspended || behaviour.m_Destroyed || !behaviour.gameObject.activeInHierarchy) return;
            if (behaviour.enabled) Activate_Component(behaviour);
            else Disable_Component(behaviour);
        }

        // ------------------------------------------------------------------ messages

        static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var methods)) return methods;
            var found = new List<MethodInfo>();
            var seen = new HashSet<int>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
                    // Overrides are called through the most derived declaration only.
                    if (!seen.Add(m.GetParameters().Length)) continue;
                    found.Add(m);
                }
            }
            methods = found.ToArray();
            s_Methods[(type, name)] = methods;
            return methods;
        }

        internal static MethodInfo Find_Method(Type type, string name, object value)
        {
            var methods = Methods(type, name);
            if (value != null)
            {
                var with_argument = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                if (with_argument != null) return with_argument;
            }
            return methods.FirstOrDefault(m => m.GetParameters().Length == 0) ?? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && value == null);
        }

        /// <summary>Calls a message by name, as Unity does for Awake, Update, SendMessage and the
        /// others; an exception is logged and the loop goes on. Returns whether a receiver existed.</summary>
        internal static bool Send(Object target, string name, object value = null, bool has_value = false)
        {
            var method = Find_Method(target.GetType(), name, value);
            if (method == null) return false;
            object result;
            try
            {
                var parameters = method.GetParameters();
                object[] args = null;
                if (parameters.Length == 1)
                {
                    var p = parameters[0].ParameterType;
                    args = new[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
                }
                result = method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return true;
            }
            // Any message method that returns an IEnumerator is started as a coroutine, whatever
            // its name, including Update and Awake. Unity runs only some messages this way, such
            // as Start and the collision and trigger callbacks, and does not run Update as a
            // coroutine.
            if (result is IEnumerator routine && target is MonoBehaviour behaviour && behaviour.gameObject.activeInHierarchy)
            {
                Start_Coroutine(behaviour, routine);
            }
            return true;
        }

        // ------------------------------------------------------------------ destruction

        internal static void Schedule_Destroy(Object obj, float t)
        {
            if (t > 0f) s_Delayed_Destroy.Add((obj, Time.time + t));
            else if (!s_Pending_Destroy.Contains(obj)) s_Pending_Destroy.Add(obj);
        }

        internal static void Destroy_Now(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate_Tree(go);
                var tree = Descendants(go).ToList();
                foreach (var g in tree)
                {
                    foreach (var component in g.m_Components.ToList())
                    {
                        if (component is MonoBehaviour mono && mono.m_Awoken) Send(mono, "OnDestroy");
                    }
                }
                if (go.m_Destroyed) return;
                var parent = go.transform.m_Parent;
                if (parent != null) parent.m_Children.Remove(go.transform);
                else go.m_Scene?.m_Roots.Remove(go);
                foreach (var g in tree) Forget_GameObject(g);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component component)
            {
                Disable_Component(component);
                if (component is MonoBehaviour mono && mono.m_Awoken) Send(mono, "OnDestroy");
                component.gameObject?.m_Components.Remove(component);
                Forget_Component(component);
            }
            else
            {
                obj.Mark_Destroyed();
            }
        }

        static void Forget_GameObject(GameObject go)
        {
            foreach (var component in go.m_Components.ToList()) Forget_Component(component);
            go.Mark_Destroyed();
        }

        static void Forget_Component(Component component)
        {
            if (component is MonoBehaviour mono)
            {
                foreach (var coroutine in mono.m_Coroutines.ToList()) coroutine.Stop();
                s_Behaviours.Remove(mono);
            }
            else s_Components.Remove(component);
            component.Mark_Destroyed();
        }

        static void Process_Destroys()
        {
            for (int i = s_Delayed_Destroy.Count - 1; i >= 0; i--)
            {
                if (s_Delayed_Destroy[i].time <= Time.time)
                {
                    Schedule_Destroy(s_Delayed_Destroy[i].obj, 0f);
                    s_Delayed_Destroy.RemoveAt(i);
                }
            }
            while (s_Pending_Destroy.Count > 0)
            {
                var obj = s_Pending_Destroy[0];
                s_Pending_Destroy.RemoveAt(0);
                if (!obj.m_Destroyed) Destroy_Now(obj);
            }
        }

        // ------------------------------------------------------------------ instantiation

        internal static Object Clone(Object original, Transform parent, bool keep_local, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Clone_GameObject(go, parent, keep_local, position, rotation);
            if (original is Component component)
            {
                var clone = Clone_GameObject(component.gameObject, parent, keep_local, position, rotation);
                int index = component.gameObject.m_Components.IndexOf(component);
                return clone.m_Components[index];
            }
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            Serializer.Copy_Fields(original, copy, new Dictionary<object, object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject Clone_GameObject(GameObject original, Transform parent, bool keep_local, Vector3? position, Quaternion? rotation)
        {
            s_Activation_Suspended++;
            GameObject root;
            try
            {
                var map = new Dictionary<object, object>();
                root = Clone_Tree(original, null, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component from && !(from is Transform)) Serializer.Copy_Fields(from, pair.Value, map);
                }
                root.name = original.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, false);
                if (position.HasValue)
                {
                    root.transform.position = position.Value;
                    root.transform.rotation = rotation ?? Quaternion.identity;
                }
                else if (parent != null && !keep_local)
                {
                    root.transform.position = original.transform.position;
                    root.transform.rotation = original.transform.rotation;
                }
            }
            finally
            {
                s_Activation_Suspended--;
            }
            if (!Activation_Suspended) Activate_Tree(root);
            return root;
        }

        static GameObject Clone_Tree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var types = original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            var clone = new GameObject(original.name, types);
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.layer = original.layer;
            clone.tag = original.tag;
            clone.hideFlags = original.hideFlags;
            if (!original.activeSelf) clone.SetActive(false);
            if (parent != null) clone.transform.SetParent(parent, false);
            var t = original.transform;
            clone.transform.localPosition = t.localPosition;
            clone.transform.localRotation = t.localRotation;
            clone.transform.localScale = t.localScale;
            if (t is RectTransform from && clone.transform is RectTransform to)
            {
                to.anchorMin = from.anchorMin;
                to.anchorMax = from.anchorMax;
                to.sizeDelta = from.sizeDelta;
                to.pivot = from.pivot;
            }
            foreach (var component in original.m_Components)
            {
                if (component is Transform || component.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.m_GameObject = clone;
                clone.m_Components.Add(copy);
                Component_Added(copy);
                map[component] = copy;
            }
            foreach (var child in t.m_Children) Clone_Tree(child.gameObject, clone.transform, map);
            return clone;
        }

        // ------------------------------------------------------------------ scenes

        internal static AsyncOperation Request_Load(string name, LoadSceneMode mode)
        {
            if (name == null || !s_Scene_Builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var operation = new AsyncOperation();
            s_Scene_Requests.Add((name, mode, operation, false));
            return operation;
        }

        internal static AsyncOperation Request_Unload(string name)
        {
            // In this stub, an unload request for the only loaded scene besides DontDestroyOnLoad
            // is accepted, and the scene is unloaded at the end of the frame. Unity instead
            // refuses to unload the last loaded scene and returns null.
            if (!s_Loaded_Scenes.Any(s => s.m_Name == name && s != Dont_Destroy_On_Load_Scene)) return null;
            var operation = new AsyncOperation();
            s_Scene_Requests.Add((name, LoadSceneMode.Single, operation, true));
            return operation;
        }

        static void Process_Scene_Requests()
        {
            while (s_Scene_Requests.Count > 0)
            {
                var request = s_Scene_Requests[0];
                s_Scene_Requests.RemoveAt(0);
                if (request.unload)
                {
                    var scene = s_Loaded_Scenes.FirstOrDefault(s => s.m_Name == request.name && s != Dont_Destroy_On_Load_Scene);
                    if (scene != null) Unload(scene);
                    request.operation.Complete();
                }
                else Load_Now(request.name, request.mode, request.operation);
            }
        }

        static void Unload(Scene_Data scene)
        {
            foreach (var root in scene.m_Roots.ToList()) Destroy_Now(root);
            scene.m_IsLoaded = false;
            s_Loaded_Scenes.Remove(scene);
            if (s_Active_Scene == scene) s_Active_Scene = s_Loaded_Scenes.FirstOrDefault(s => s != Dont_Destroy_On_Load_Scene);
            SceneManager.Raise_Unloaded(new Scene(scene));
        }

        static void Load_Now(string name, LoadSceneMode mode, AsyncOperation operation)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var old in s_Loaded_Scenes.Where(s => s != Dont_Destroy_On_Load_Scene).ToList()) Unload(old);
            }
            var scene = new Scene_Data(name);
            s_Loaded_Scenes.Insert(s_Loaded_Scenes.IndexOf(Dont_Destroy_On_Load_Scene), scene);
            if (mode == LoadSceneMode.Single || s_Active_Scene == null) s_Active_Scene = scene;
            s_Building = scene;
            s_Activation_Suspended++;
            try
            {
                s_Scene_Builders[name]();
                foreach (var go in scene.m_Roots.ToList().SelectMany(Descendants))
                {
                    foreach (var component in go.m_Components) Serializer.Normalize(component);
                }
            }
            finally
            {
                s_Activation_Suspended--;
                s_Building = null;
            }
            foreach (var root in scene.m_Roots.ToList()) Activate_Tree(root);
            operation?.Complete();
            SceneManager.Raise_Loaded(new Scene(scene), mode);
        }

        // ------------------------------------------------------------------ coroutines

        internal static Coroutine Start_Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            owner.m_Coroutines.Add(coroutine);
            s_Coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        internal static void Coroutine_Ended(Coroutine coroutine)
        {
            coroutine.m_Owner?.m_Coroutines.Remove(coroutine);
            s_Coroutines.Remove(coroutine);
        }

        static void Resume_Coroutines(Coroutine.Wait phase)
        {
            foreach (var coroutine in s_Coroutines.ToList())
            {
                if (!coroutine.m_Done && coroutine.Ready(phase)) coroutine.Advance();
            }
        }

        // ------------------------------------------------------------------ the player loop

        static readonly Dictionary<Type, int> s_Execution_Orders = new Dictionary<Type, int>();

        /// <summary>The project's Script Execution Order: the script's place, over its DefaultExecutionOrder.</summary>
        public static void Set_Execution_Order(Type type, int order) { s_Execution_Orders[type] = order; }

        /// <summary>A script's place in the execution order: the project's, else its DefaultExecutionOrder, else 0.</summary>
        static int Execution_Order(MonoBehaviour behaviour)
        {
            var type = behaviour.GetType();
            if (!s_Execution_Orders.TryGetValue(type, out int order))
            {
                order = type.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
                s_Execution_Orders[type] = order;
            }
            return order;
        }

        static void Call_All(string message)
        {
            foreach (var behaviour in s_Behaviours.OrderBy(Execution_Order).ToList())
            {
                if (behaviour.m_Started && behaviour.m_Enabled_Called && !behaviour.m_Destroyed) Send(behaviour, message);
            }
        }

        static void Run_Starts()
        {
            foreach (var behaviour in s_Behaviours.ToList())
            {
                if (!behaviour.m_Started && behaviour.m_Enabled_Called && !behaviour.m_Destroyed)
                {
                    behaviour.m_Started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step()
        {
            Time.Begin_Frame(Frame_Length);
            Input.Begin_Frame();
            Run_Starts();
            while (Time.Next_Fixed_Step())
            {
                Call_All("FixedUpdate");
                Physics2D.Simulate_Step();
                Run_Starts();
            }
            Time.End_Fixed_Steps();
            UI.EventSystem.Process();
            Call_All("Update");
            Resume_Coroutines(Coroutine.Wait.Update);
            Animator.Advance_All(Time.deltaTime);
            AudioSource.Advance_All(Time.deltaTime);
            Video.VideoPlayer.Advance_All(Time.deltaTime);
            Call_All("LateUpdate");
            Resume_Coroutines(Coroutine.Wait.End_Of_Frame);
            Process_Destroys();
            Process_Scene_Requests();
            Process_Destroys();
            Input.End_Frame();
        }
    }
}
