// Stand-in for UnityEngine (Unity's engine API): coroutines and their yield instructions, run by the frame loop in Engine; written for this project from its callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_Frame;
        internal float m_Until;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }

        internal bool Alive { get { return !m_Done && !m_Owner.m_Destroyed && m_Owner.m_GameObject.activeInHierarchy; } }

        // Whether the instruction this coroutine yielded is over (WaitForEndOfFrame is resumed by its own phase).
        internal bool Ready
        {
            get
            {
                if (m_Wait is WaitForEndOfFrame) return false;
                var inner = m_Wait as Coroutine;
                if (inner != null) return inner.m_Done;
                return Time.frameCount > m_Frame && (!(m_Wait is WaitForSeconds) || Time.time >= m_Until);
            }
        }

        // A coroutine waiting on this one goes on at once, as in Unity.
        void Finish()
        {
            m_Done = true;
            foreach (var waiting in Engine.s_Coroutines.ToArray())
            {
                if (waiting.m_Wait == this && waiting.Alive) waiting.Step();
            }
        }

        // Runs the routine up to its next yield; a nested IEnumerator runs inside it, a finished one hands back to its parent.
        internal void Step()
        {
            while (!m_Done)
            {
                var top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    m_Done = true;
                    Debug.LogException(e);
                    return;
                }
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) Finish();
                    continue;
                }
                var current = top.Current;
                var nested = current as IEnumerator;
                if (nested != null)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                var inner = current as Coroutine;
                if (inner != null && inner.m_Done) continue;
                m_Wait = current;
                m_Frame = Time.frameCount;
                var wait = current as WaitForSeconds;
                if (wait != null) m_Until = Time.time + wait.m_Seconds;
                return;
            }
        }
    }
}
