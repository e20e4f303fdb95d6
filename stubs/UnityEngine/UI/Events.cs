// Stand-in for UnityEngine.Events (Unity is not available here): UnityEvent with runtime listeners
// and persistent calls (a target object and a method name, as the editor stores them; they are
// copied by Instantiate). Written from Unity's documented behaviour for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEventBase
    {
        [Serializable]
        public class Persistent_Call
        {
            public Object m_Target;
            public string m_MethodName;
        }

        [SerializeField] List<Persistent_Call> m_PersistentCalls = new List<Persistent_Call>();

        /// <summary>What the editor does when a method is picked for the event in the inspector.</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            m_PersistentCalls.Add(new Persistent_Call { m_Target = target, m_MethodName = methodName });
        }

        protected void Invoke_Persistent(object argument)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call.m_Target == null) continue;
                var method = Engine.Find_Method(call.m_Target.GetType(), call.m_MethodName, argument);
                if (method == null) throw new MissingMethodException(call.m_Target.GetType().Name, call.m_MethodName);
                method.Invoke(call.m_Target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> m_Listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { (m_Listeners ??= new List<UnityAction>()).Add(call); }
        public void Invoke()
        {
            Invoke_Persistent(null);
            if (m_Listeners == null) return;
            foreach (var listener in m_Listeners.ToArray()) listener();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) { Invoke_Persistent(arg0); }
    }
}
