// Stand-in for Unity's coroutines and yield instructions (Unity is not available here): nested
// IEnumerators, null, WaitForSeconds(Realtime), WaitForEndOfFrame, WaitUntil/WaitWhile,
// AsyncOperation and waiting on another Coroutine. Written from Unity's documented behaviour for
// this project.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction {}

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction {}

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() {}
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_End;
        public WaitForSecondsRealtime(float time) { m_End = Time.unscaledTime + time; }
        public override bool keepWaiting { get { return Time.unscaledTime < m_End; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Update, End_Of_Frame }

        internal readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        Wait m_Phase;
        Func<bool> m_Until;
        bool m_Running;
        int m_Yield_Frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal void Stop()
        {
            m_Done = true;
            Engine.Coroutine_Ended(this);
        }

        internal bool Ready(Wait phase)
        {
            if (m_Running || phase != m_Phase) return false;
            // What waits for the Update phase resumes on a later frame than the one it yielded in.
            if (phase == Wait.Update && Time.frameCount <= m_Yield_Frame) return false;
            return m_Until == null || m_Until();
        }

        /// <summary>Runs the routine until its next yield.</summary>
        internal void Advance()
        {
            m_Running = true;
            try
            {
                while (!m_Done)
                {
                    var top = m_Stack.Peek();
                    bool more;
                    try
                    {
                        more = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        Stop();
                        return;
                    }
                    if (!more)
                    {
                        m_Stack.Pop();
                        if (m_Stack.Count == 0)
                        {
                            Stop();
                            return;
                        }
                        continue;
                    }
                    var current = top.Current;
                    m_Phase = Wait.Update;
                    m_Until = null;
                    m_Yield_Frame = Time.frameCount;
                    switch (current)
                    {
                        case CustomYieldInstruction custom:
                            m_Until = () => !custom.keepWaiting;
                            return;
                        case IEnumerator nested:
                            m_Stack.Push(nested);
                            continue;
                        case WaitForSeconds seconds:
                            float end = Time.time + seconds.m_Seconds;
                            m_Until = () => Time.time >= end;
                            return;
                        case WaitForEndOfFrame _:
                            m_Phase = Wait.End_Of_Frame;
                            return;
                        case AsyncOperation operation:
                            m_Until = () => operation.isDone;
                            return;
                        case Coroutine other:
                            m_Until = () => other.m_Done;
                            return;
                        default:
                            return;
                    }
                }
            }
            finally
            {
                m_Running = false;
            }
        }
    }
}
