// Stand-in for UnityEngine.Events (Unity is not available here): UnityEvent with runtime listeners
// and persistent calls (a target object, a method name and an optional bool argument, as the editor
// stores them; they are copied by Instantiate). Written from Unity's documented behaviour for this project.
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
            /// <summary>A bool the editor passes as the call's argument (as for GameObject.SetActive).</summary>
            public bool m_Has_Bool_Argument;
            public bool m_Bool_Argument;
        }

        [SerializeField] List<Persistent_Call> m_PersistentCalls = new List<Persistent_Call>();

        /// <summary>What the editor does when a method is picked for the event in the inspector.</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            m_PersistentCalls.Add(new Persistent_Call { m_Target = target, m_MethodName = methodName });
        }

        /// <summary>The same with the bool argument the editor stores with the call.</summary>
        public void AddPersistentListener(Object target, string methodName, bool argument)
        {
            m_PersistentCalls.Add(new Persistent_Call { m_Target = target, m_MethodName = methodName, m_Has_Bool_Argument = true, m_Bool_Argument = argument });
        }

        protected void Invoke_Persistent(object argument)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call.m_Target == null) continue;
                if (call.m_Has_Bool_Argument) argument = call.m_Bool_Argument;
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
