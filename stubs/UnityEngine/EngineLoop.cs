// Stand-in for the Unity player loop: Awake, OnEnable, Start (deepest objects first), Update,
// Invoke, coroutines, OnGUI, OnApplicationFocus, end-of-frame Destroy and scene loads. Time
// advances 1/60 s a frame. The start program and the tests call Step() once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class EngineLoop
    {
        internal class PendingInvoke { public MonoBehaviour target; public string method; public float time; }

        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<Object> s_Destroy = new List<Object>();
        internal static List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static string s_SceneToLoad;
        internal static bool s_Quit;
        static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a message method by name (public or not) if the behaviour has one.</summary>
        internal static bool Send(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message);
            if (!s_Methods.TryGetValue(key, out var mi))
            {
                for (Type t = c.GetType(); t != null && mi == null; t = t.BaseType)
                    mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                          .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                s_Methods[key] = mi;
            }
            if (mi == null) return false;
            // A message that throws is logged by its first three lines and still counts as called,
            // so the caller gets true.
            try { mi.Invoke(c, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        /// <summary>Awake and OnEnable of a component added to an active object.</summary>
        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.m_Awoken) { mb.m_Awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        static void Walk(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Walk(child.gameObject, action);
        }

        internal static void Activate(GameObject go)
        {
            if (go.m_IsAsset) return;
            Walk(go, g => { foreach (var c in g.m_Components.ToArray()) Wake(c); });
        }

        internal static void Deactivate(GameObject go)
        {
            if (go.m_IsAsset) return;
            Walk(go, g =>
            {
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Awoken && mb.enabled) Send(mb, "OnDisable");
                s_Coroutines.RemoveAll(co => co.m_Owner.gameObject == g);
            });
        }

        static int Depth(Transform t) { int d = 0; while (t.parent != null) { t = t.parent; d++; } return d; }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.activeInHierarchy)
                    foreach (var c in go.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.enabled && !mb.m_Destroyed) list.Add(mb);
            return list;
        }

        /// <summary>Runs one frame of the player loop.</summary>
        internal static void Step()
        {
            // The deepest objects start first here, an order this stub fixes where Unity promises
            // none.
            var starting = LiveBehaviours().Where(b => !b.m_Started).OrderByDescending(b => Depth(b.transform)).ToList();
            foreach (var b in starting)
                if (!b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) { b.m_Started = true; Send(b, "Start"); }

            foreach (var b in LiveBehaviours())
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Send(b, "Update");

            foreach (var inv in s_Invokes.ToArray())
                if (inv.time <= Time.time && s_Invokes.Remove(inv) && !inv.target.m_Destroyed)
                    if (!Send(inv.target, inv.method)) Debug.LogWarning("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");

            foreach (var co in s_Coroutines.ToArray())
                if (s_Coroutines.Contains(co) && co.m_WakeTime <= Time.time) StepCoroutine(co);

            GUI.s_Labels.Clear();
            // Called once a frame here. Unity calls OnGUI once for each GUI event, so several
            // times a frame.
            foreach (var b in LiveBehaviours()) if (b.m_Started) Send(b, "OnGUI");

            EndOfFrame();
            Time.s_Frame++;
            Input.EndFrame();
        }

        internal static void StepCoroutine(Coroutine co)
        {
            while (co.m_Stack.Count > 0)
            {
                var it = co.m_Stack.Peek();
                if (!it.MoveNext()) { co.m_Stack.Pop(); continue; }
                if (it.Current is WaitForSeconds w) co.m_WakeTime = Time.time + w.m_Seconds;
                else if (it.Current is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                else co.m_WakeTime = Time.time + Time.deltaTime;
                return;
            }
            s_Coroutines.Remove(co);
        }

        static void EndOfFrame()
        {
            while (s_Destroy.Count > 0)
            {
                var batch = s_Destroy.ToArray();
                s_Destroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            // A scene load here only destroys root objects that are not kept. No objects of a new
            // scene are created, unlike Unity.
            if (s_SceneToLoad != null)
            {
                s_SceneToLoad = null;
                foreach (var go in s_Objects.ToArray())
                    if (go.transform.parent == null && !go.m_Keep) DestroyNow(go);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (var child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Awoken) Send(mb, "OnDestroy");
                foreach (var c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
                if (go.transform.parent != null) go.transform.parent.m_Children.Remove(go.transform);
                s_Objects.Remove(go);
                s_Invokes.RemoveAll(i => i.target.gameObject == go);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.m_Awoken)
                {
                    if (mb.isActiveAndEnabled) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
        }

        /// <summary>OnApplicationFocus on every live behaviour, as the phone does on focus change.</summary>
        internal static void Focus(bool focused)
        {
            foreach (var b in LiveBehaviours()) Send(b, "OnApplicationFocus", focused);
        }
    }
}
