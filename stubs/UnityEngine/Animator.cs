// Stand-in for UnityEngine.Animator (Unity is not available here). Parameters are stored; the
// controller is a small table the host defines as an asset: states with a length and their
// StateMachineBehaviours, transitions taken on a trigger (from one state or from any state) and an
// optional state that follows when a state's length has played. Triggers are taken when the
// animator updates (each frame after Update, or at Animator.Update), normalizedTime advances with
// game time times speed. Nothing is drawn. Written from Unity's documented behaviour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Motion : Object {}
    public class AnimationClip : Motion {}

    public class RuntimeAnimatorController : Object
    {
        public sealed class State
        {
            public string m_Name;
            public float m_Length = 1f;
            public string m_Next_After_Length;
            public readonly List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();
        }

        public readonly List<State> m_States = new List<State>();
        /// <summary>from null means from any state.</summary>
        public readonly List<(string from, string trigger, string to)> m_Transitions = new List<(string, string, string)>();

        /// <summary>The first state added is the default state.</summary>
        public State Add_State(string name, float length, params StateMachineBehaviour[] behaviours)
        {
            var state = new State { m_Name = name, m_Length = length };
            state.m_Behaviours.AddRange(behaviours);
            m_States.Add(state);
            return state;
        }

        internal State Find(string name) { return m_States.FirstOrDefault(s => s.m_Name == name); }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return name == m_Name || name == "Base Layer." + m_Name; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {}
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {}
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {}
    }

    public sealed class Animator : Behaviour
    {
        public RuntimeAnimatorController m_Controller;
        public float speed = 1f;
        [NonSerialized] readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        [NonSerialized] readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        [NonSerialized] readonly HashSet<string> m_Triggers = new HashSet<string>();
        [NonSerialized] RuntimeAnimatorController.State m_State;
        [NonSerialized] float m_State_Time;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; m_State = null; m_State_Time = 0f; }
        }

        public void SetTrigger(string name) { m_Triggers.Add(name); }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out var value) ? value : 0f; }
        public void SetBool(string name, bool value) { m_Bools[name] = value; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (m_State == null) return default(AnimatorStateInfo);
            return new AnimatorStateInfo
            {
                m_Name = m_State.m_Name,
                normalizedTime = m_State.m_Length > 0f ? m_State_Time / m_State.m_Length : 1f,
            };
        }

        /// <summary>Takes the set triggers and advances the current state by deltaTime.</summary>
        public void Update(float deltaTime)
        {
            if (m_Controller == null) return;
            if (m_State == null) Enter(m_Controller.m_States.FirstOrDefault());
            foreach (var (from, trigger, to) in m_Controller.m_Transitions)
            {
                if ((from == null || from == m_State?.m_Name) && m_Triggers.Contains(trigger))
                {
                    m_Triggers.Remove(trigger);
                    Enter(m_Controller.Find(to));
                    break;
                }
            }
            if (m_State == null) return;
            m_State_Time += deltaTime * speed;
            foreach (var behaviour in m_State.m_Behaviours.ToList()) behaviour.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
            if (m_State.m_Next_After_Length != null && m_State_Time >= m_State.m_Length) Enter(m_Controller.Find(m_State.m_Next_After_Length));
        }

        void Enter(RuntimeAnimatorController.State state)
        {
            if (state == null) return;
            if (m_State != null)
            {
                foreach (var behaviour in m_State.m_Behaviours.ToList()) behaviour.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
            }
            m_State = state;
            m_State_Time = 0f;
            foreach (var behaviour in state.m_Behaviours.ToList()) behaviour.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        internal static void Advance_All(float delta_time)
        {
            foreach (var animator in Engine.Active_Components<Animator>()) animator.Update(delta_time);
        }
    }
}
