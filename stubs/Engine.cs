// Stand-in for the Unity player loop: object registry, Awake/Start/Update/LateUpdate, coroutines,
// Invoke, deferred Destroy and scene switches, run one frame at a time by the host. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Callbacks
    {
        public Action awake, start, update, lateUpdate;
        public Action<Collider> triggerEnter, triggerStay, triggerExit;

        static T Find<T>(MonoBehaviour mb, string name, params Type[] args) where T : Delegate
        {
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                // Only void methods are taken, so a message that returns IEnumerator is skipped
                // here. Unity runs an IEnumerator Start as a coroutine.
                if (m != null && m.ReturnType == typeof(void)) return (T)Delegate.CreateDelegate(typeof(T), mb, m);
            }
            return null;
        }

        public Callbacks(MonoBehaviour mb)
        {
            awake = Find<Action>(mb, "Awake");
            start = Find<Action>(mb, "Start");
            update = Find<Action>(mb, "Update");
            lateUpdate = Find<Action>(mb, "LateUpdate");
            triggerEnter = Find<Action<Collider>>(mb, "OnTriggerEnter", typeof(Collider));
            triggerStay = Find<Action<Collider>>(mb, "OnTriggerStay", typeof(Collider));
            triggerExit = Find<Action<Collider>>(mb, "OnTriggerExit", typeof(Collider));
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int buildingTemplate;
        static List<Component> pendingAwake;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, MethodInfo method, double at)> invokes = new List<(MonoBehaviour, MethodInfo, double)>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static int frame;
        internal static double time, realTime;
        internal static int pendingScene = -1;

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToList()) Kill(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingScene = -1;
            frame = 0;
            time = realTime = 0;
            Time.timeScale = 1f;
            Physics.Reset();
        }

        internal static void Register(GameObject go)
        {
            if (!go.isTemplate) objects.Add(go);
        }

        static bool Live(Component c) => !c.destroyed && !c.go.isTemplate;

        internal static void Call(Action a)
        {
            if (a == null) return;
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Added(Component c)
        {
            if (!Live(c)) return;
            if (pendingAwake != null) pendingAwake.Add(c);
            else if (c.go.activeInHierarchy) AwakeOne(c);
        }

        static void AwakeOne(Component c)
        {
            if (c.awoken || !Live(c)) return;
            c.awoken = true;
            if (c is MonoBehaviour mb)
            {
                mb.calls = new Callbacks(mb);
                Call(mb.calls.awake);
            }
        }

        internal static void AwakeHierarchy(GameObject go)
        {
            if (pendingAwake != null || go.isTemplate) return;
            foreach (Component c in go.components.ToList()) AwakeOne(c);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) AwakeHierarchy(child.gameObject);
        }

        /// <summary>Runs build with Awake held back until every object it makes exists, as a scene load does.</summary>
        internal static void Build(Action build)
        {
            List<Component> outer = pendingAwake;
            pendingAwake = new List<Component>();
            List<Component> built = pendingAwake;
            try { build(); }
            finally { pendingAwake = outer; }
            foreach (Component c in built)
                if (c.go.activeInHierarchy) AwakeOne(c);
        }

        internal static GameObject Clone(GameObject original)
        {
            GameObject copy = null;
            Build(() => copy = Serializer.CloneHierarchy(original));
            return copy;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null) go.transform.root.gameObject.persistent = true;
        }

        internal static GameObject Find(string path)
        {
            bool rootOnly = path.StartsWith("/");
            // Only a whole name is compared after the leading slash is trimmed, so a path such as
            // A/B never matches here. Unity's GameObject.Find walks the hierarchy along such a
            // path.
            return objects.FirstOrDefault(go => !go.destroyed && go.activeInHierarchy && go.name == path.TrimStart('/')
                && (!rootOnly || go.transform.parent == null));
        }

        // ─── Destroy ───────────────────────────────────────────────────────────

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            destroys.Add((obj, time + t));
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // ─── Coroutines and Invoke ─────────────────────────────────────────────

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.steppedFrame = frame;
            co.waitUntil = null;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { co.done = true; return; }
            // Only the two wait types set a wait here; any other yielded value, a Coroutine
            // included, resumes on the next frame. Unity makes yield return of a started Coroutine
            // wait until that coroutine finishes.
            if (co.routine.Current is WaitForSeconds ws) { double at = time + ws.seconds - 1e-6; co.waitUntil = () => time >= at; }
            else if (co.routine.Current is WaitForSecondsRealtime wr) { double at = realTime + wr.seconds - 1e-6; co.waitUntil = () => realTime >= at; }
        }

        internal static void Invoke(MonoBehaviour owner, string name, float delay)
        {
            MethodInfo m = null;
            for (Type t = owner.GetType(); t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add((owner, m, time + delay - 1e-6));
        }

        static bool Running(MonoBehaviour mb) => !mb.destroyed && mb.go.activeInHierarchy;

        static void RunCoroutinesAndInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (time < inv.at) continue;
                invokes.Remove(inv);
                if (Running(inv.owner)) Call(() => inv.method.Invoke(inv.owner, null));
            }
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || !Running(co.owner)) { co.done = true; coroutines.Remove(co); continue; }
                if (co.steppedFrame == frame || (co.waitUntil != null && !co.waitUntil())) continue;
                Step(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        // ─── The frame ─────────────────────────────────────────────────────────

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToList().SelectMany(go => go.components.ToList()).OfType<MonoBehaviour>();

        static bool Ready(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.go.activeInHierarchy;

        internal static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            realTime += Time.unscaledDeltaTime;
            foreach (MonoBehaviour mb in Behaviours())
                if (Ready(mb) && !mb.started) { mb.started = true; Call(mb.calls.start); }
            Physics.Step();
            foreach (MonoBehaviour mb in Behaviours())
                if (Ready(mb) && mb.started) Call(mb.calls.update);
            RunCoroutinesAndInvokes();
            foreach (MonoBehaviour mb in Behaviours())
                if (Ready(mb) && mb.started) Call(mb.calls.lateUpdate);
            foreach (var d in destroys.ToList())
                if (time >= d.at - 1e-6) { destroys.Remove(d); Kill(d.obj); }
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                SwitchScene(scene);
            }
            Input.EndFrame();
        }

        internal static void SwitchScene(int index)
        {
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null && !go.persistent) Kill(go);
            destroys.RemoveAll(d => d.obj.destroyed);
            SceneManagement.SceneManager.active = index;
            Build(Host.scenes[index].build);
        }
    }
}
