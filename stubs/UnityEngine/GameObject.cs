// Stand-in for UnityEngine.GameObject (Unity is not available here): components, activation with
// Awake/OnEnable/OnDisable, tags, layers, scenes and messages. Written from Unity's documented
// behaviour for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal Scene_Data m_Scene;      // null for assets (prefabs)
        bool m_ActiveSelf = true;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") {}
        public GameObject(string name) : this(name, new Type[0]) {}
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Scene = Engine.Scene_For_New_Object();
            bool rect = components.Contains(typeof(RectTransform));
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_Scene?.m_Roots.Add(this);
            foreach (var type in components)
            {
                if (type != typeof(Transform) && type != typeof(RectTransform)) AddComponent(type);
            }
        }

        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf || m_Scene == null) return false;
                var parent = m_Transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }
        public Scene scene { get { return m_Scene != null ? new Scene(m_Scene) : default(Scene); } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was_active = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.Active_Changed(this, was_active);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        internal void Move_To_Scene(Scene_Data scene)
        {
            m_Scene?.m_Roots.Remove(this);
            Set_Scene_Recursive(scene);
            scene?.m_Roots.Add(this);
        }

        internal void Set_Scene_Recursive(Scene_Data scene)
        {
            m_Scene = scene;
            foreach (Transform child in m_Transform) child.gameObject.Set_Scene_Recursive(scene);
        }

        // Components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
            {
                var old = m_Transform;
                var rect = new RectTransform();
                rect.m_GameObject = this;
                old.Copy_To(rect);
                m_Components[m_Components.IndexOf(old)] = rect;
                m_Transform = rect;
                old.Mark_Destroyed();
                return rect;
            }
            if (typeof(Transform).IsAssignableFrom(componentType)) return m_Transform;
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            Engine.Component_Added(component);
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                var required = require.m_Type0;
                if (required != null && GetComponent(required) == null) AddComponent(required);
            }
            if (activeInHierarchy && !Engine.Activation_Suspended) Engine.Activate_Component(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
        public T[] GetComponents<T>() { return Components_Of(typeof(T)).Cast<T>().ToArray(); }

        internal IEnumerable<Component> Components_Of(Type type)
        {
            return m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToList();
        }

        IEnumerable<GameObject> Self_And_Descendants(bool include_inactive)
        {
            if (!include_inactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in m_Transform.m_Children.ToList())
            {
                foreach (var go in child.gameObject.Self_And_Descendants(include_inactive)) yield return go;
            }
        }

        IEnumerable<GameObject> Self_And_Ancestors(bool include_inactive)
        {
            for (var t = m_Transform; t != null; t = t.parent)
            {
                if (include_inactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
            }
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return Self_And_Descendants(includeInactive).SelectMany(go => go.Components_Of(type)).FirstOrDefault();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return Self_And_Descendants(includeInactive).SelectMany(go => go.Components_Of(type)).ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            return Self_And_Ancestors(includeInactive).SelectMany(go => go.Components_Of(type)).FirstOrDefault();
        }
        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            return Self_And_Ancestors(includeInactive).SelectMany(go => go.Components_Of(typeof(T))).Cast<T>().ToArray();
        }

        // Messages
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Send_To_Self(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = false;
            foreach (var go in Self_And_Descendants(false).ToList()) received |= go.Send_To_Self(methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        bool Send_To_Self(string method_name, object value)
        {
            bool received = false;
            foreach (var component in m_Components.ToList())
            {
                if (component is MonoBehaviour behaviour && !behaviour.m_Destroyed)
                {
                    received |= Engine.Send(behaviour, method_name, value, true);
                }
            }
            return received;
        }

        // Finding
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                foreach (var root in Engine.Loaded_Roots())
                {
                    if (!root.activeInHierarchy) continue;
                    var path = name.TrimStart('/');
                    var first = path.Split('/')[0];
                    if (root.name != first) continue;
                    var rest = path.Substring(first.Length).TrimStart('/');
                    var found = rest.Length == 0 ? root.transform : root.transform.Find(rest);
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            return Engine.Loaded_Roots().SelectMany(r => r.Self_And_Descendants(false)).FirstOrDefault(go => go.name == name);
        }

        internal override void Mark_Destroyed()
        {
            base.Mark_Destroyed();
            foreach (var c in m_Components) if (!c.m_Destroyed) c.Mark_Destroyed();
        }
    }
}
