// Stand-in for UnityEngine.Object (Unity is not available here): instance ids, Unity's "destroyed
// equals null" comparison, Destroy/Instantiate/DontDestroyOnLoad and the FindObjectOfType family.
// Written from Unity's documented behaviour for this project.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_Next_Instance_ID = 1;
        internal static readonly Dictionary<int, Object> s_Live = new Dictionary<int, Object>();

        readonly int m_InstanceID;
        string m_Name = "";
        [NonSerialized] internal bool m_Destroyed;

        public Object()
        {
            m_InstanceID = s_Next_Instance_ID++;
            s_Live[m_InstanceID] = this;
        }

        public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return m_InstanceID; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static Object Find_By_Instance_ID(int id)
        {
            return s_Live.TryGetValue(id, out var o) ? o : null;
        }

        internal virtual void Mark_Destroyed()
        {
            m_Destroyed = true;
            s_Live.Remove(m_InstanceID);
        }

        static bool Is_Null(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool x_null = Is_Null(x), y_null = Is_Null(y);
            if (x_null || y_null) return x_null && y_null;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !Is_Null(o); }
        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && m_Destroyed;
        }
        public override int GetHashCode() { return m_InstanceID; }

        // Destruction
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (Is_Null(obj)) return;
            Engine.Schedule_Destroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored, so any object is destroyed. Unity refuses to destroy
        /// an asset unless this argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (Is_Null(obj)) return;
            Engine.Destroy_Now(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.Move_To_Scene(Engine.Dont_Destroy_On_Load_Scene);
        }

        // Instantiation
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        /// <summary>
        /// Neither this overload nor the one below checks original for null. Unity throws an
        /// ArgumentException when the object to instantiate is null.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)Engine.Clone(original, parent, !instantiateInWorldSpace, null, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, parent, false, position, rotation);
        }

        // Finding
        public static T FindObjectOfType<T>() where T : Object { return FindObjectOfType<T>(false); }
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            return (T)FindObjectOfType(typeof(T), includeInactive);
        }
        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            return Engine.Find_Objects(type, includeInactive).FirstOrDefault();
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType<T>(false); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            return Engine.Find_Objects(typeof(T), includeInactive).Cast<T>().ToArray();
        }
    }

    /// <summary>Plain data assets the host creates; ScriptableObject.CreateInstance makes them at runtime.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Send(instance, "Awake");
            Engine.Send(instance, "OnEnable");
            return instance;
        }
    }
}
