// Stand-in for UnityEngine (Unity's engine API): the player loop, written for this project from its callers. Engine is stand-in-only API: the host (example/, tests) steps frames with Engine.Frame and clears the scene with Engine.Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        internal static bool s_BuildingAsset;
        internal static bool s_Cloning;
        static float s_FixedTime;

        internal struct Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
        }

        // Runs one frame as Unity does: Start, FixedUpdate, Update, Invoke/coroutines, LateUpdate, end-of-frame coroutines, then the pending Destroys.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Time.frameCount++;

            RunStarts();
            float frameDelta = Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && s_FixedTime + Time.fixedDeltaTime <= Time.time)
            {
                s_FixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendToLive("FixedUpdate");
            }
            Time.deltaTime = frameDelta;
            SendToLive("Update");
            RunInvokes();
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.Alive && c.Ready) c.Step();
            }
            SendToLive("LateUpdate");
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.Alive && c.m_Wait is WaitForEndOfFrame) c.Step();
            }
            s_Coroutines.RemoveAll(c => !c.Alive);
            RunDestroys();
            Input.EndFrame();
        }

        // Destroys every scene object now and clears time, input, the Resources cache and the in-memory PlayerPrefs.
        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray())
            {
                if (go.transform.m_Parent == null) DestroyNow(go);
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_FixedTime = 0f;
            Time.Reset();
            Input.EndFrame();
            Resources.Reset();
            PlayerPrefs.Reset();
            Application.IsQuitRequested = false;
        }

        static void RunStarts()
        {
            while (true)
            {
                var pending = s_Behaviours.FindAll(mb => !mb.m_Started && mb.IsLive);
                if (pending.Count == 0) return;
                foreach (var mb in pending)
                {
                    if (mb.m_Started || !mb.IsLive) continue;
                    mb.m_Started = true;
                    var routine = Send(mb, "Start") as IEnumerator;
                    if (routine != null) mb.StartCoroutine(routine);
                }
            }
        }

        static void SendToLive(string message)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.IsLive) Send(mb, message);
            }
        }

        static void RunInvokes()
        {
            var due = s_Invokes.FindAll(i => i.Time <= Time.time);
            s_Invokes.RemoveAll(i => i.Time <= Time.time);
            foreach (var i in due)
            {
                if (!i.Owner.m_Destroyed) Send(i.Owner, i.Method);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in s_Coroutines)
            {
                if (c.m_Owner == owner && (routine == null || c.m_Routine == routine)) c.m_Done = true;
            }
        }

        // Calls a message method found by name (private ones too), from the concrete type upward; an exception is logged, as in Unity.
        internal static object Send(MonoBehaviour target, string message, params object[] args)
        {
            var key = new KeyValuePair<Type, string>(target.GetType(), message);
            MethodInfo method;
            if (!s_Messages.TryGetValue(key, out method))
            {
                for (var t = target.GetType(); t != null && method == null; t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length == args.Length && !m.IsGenericMethodDefinition)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                s_Messages[key] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return null;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            while (true)
            {
                var due = s_PendingDestroy.FindAll(p => p.Value <= Time.time);
                if (due.Count == 0) return;
                s_PendingDestroy.RemoveAll(p => p.Value <= Time.time);
                foreach (var p in due) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            var go = obj as GameObject;
            var component = obj as Component;
            if (go != null)
            {
                DestroyTree(go);
                var parent = go.transform.m_Parent;
                if (parent != null) parent.m_Children.Remove(go.transform);
            }
            else if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (component != null)
            {
                DestroyComponent(component);
                component.m_GameObject.m_Components.Remove(component);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray()) DestroyComponent(c);
            foreach (var child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Send(mb, "OnDisable");
                }
                if (mb.m_Awoken) Send(mb, "OnDestroy");
                StopCoroutines(mb, null);
                s_Invokes.RemoveAll(i => i.Owner == mb);
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }
    }
}
