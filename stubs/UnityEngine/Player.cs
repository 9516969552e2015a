// Stand-in for the Unity engine: the player's frame loop, scenes, coroutines and Invoke timers.
// AddScene, Frames, Prefab and Reset are the host's hooks; Unity has no such members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
    }

    public static class Player
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<(int index, LoadSceneMode mode)> pendingLoads = new List<(int, LoadSceneMode)>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static bool building;
        static float fixedTime;
        internal static Scene activeScene;

        class Routine { public MonoBehaviour owner; public IEnumerator steps; public bool stopped; }

        /// <summary>Registers a scene's builder under its name and the next build index.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>An object outside the scene, to be copied with Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        /// <summary>Destroys every object and forgets the scenes, timers and time of a run.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToList()) Destroy(o);
            scenes.Clear(); pendingLoads.Clear(); invokes.Clear(); routines.Clear();
            Time.time = fixedTime = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
            Input.axes.Clear(); Input.keysDown.Clear(); Input.touches = new Touch[0];
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>One frame of 1/60 s before the time scale, in Unity's order.</summary>
        public static void Frame()
        {
            foreach (var (index, mode) in pendingLoads.ToList()) { pendingLoads.RemoveAt(0); Load(index, mode); }
            var wait = TimeSpan.FromSeconds(1.0 / 60) - clock.Elapsed;
            if (wait > TimeSpan.Zero) Thread.Sleep(wait);
            clock.Restart();
            // Each frame advances by exactly timeScale/60 here, while Unity's deltaTime is the
            // measured time since the last frame times timeScale. At timeScale 5, every frame here
            // adds 5/60 s.
            Time.deltaTime = Time.timeScale / 60;
            Time.time += Time.deltaTime;
            foreach (var b in Running()) if (!b.started) { b.started = true; Send(b, "Start"); }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                foreach (var b in Running()) if (b.started) Send(b, "FixedUpdate");
                foreach (var body in Object.FindObjectsOfType<Rigidbody>()) body.Step(Time.fixedDeltaTime);
            }
            foreach (var b in Running()) if (b.started) Send(b, "Update");
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                if (!due.target.destroyed) Send(due.target, due.method);
            }
            foreach (var r in routines.ToList())
                if (!r.stopped && !(r.steps.Current is WWW www && !www.isDone)) Step(r);
            Input.keysDown.Clear();
        }

        static IEnumerable<Behaviour> Running()
        {
            foreach (var o in objects.ToList())
                foreach (var b in o.components.OfType<Behaviour>().ToList())
                    if (!b.destroyed && b.enabled && b.awoken && o.activeInHierarchy) yield return b;
        }

        internal static void Send(Component target, string method)
        {
            var m = target.GetType().GetMethod(method, Any, null, Type.EmptyTypes, null);
            if (m == null || target.destroyed) return;
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        /// <summary>Awake once and OnEnable, when the behaviour's object is active in a scene.</summary>
        internal static void Wake(Behaviour b)
        {
            if (building || !b.gameObject.activeInHierarchy || !objects.Contains(b.gameObject)) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.destroyed) Send(b, "OnEnable");
        }

        /// <summary>Wakes, or disables and stops, the object and the children that follow it.</summary>
        internal static void Activate(GameObject go, bool on)
        {
            foreach (var o in objects.Where(o => Under(o, go, true)).ToList())
                foreach (var b in o.components.OfType<Behaviour>().ToList())
                {
                    if (on) { Wake(b); continue; }
                    if (b.enabled && b.awoken) Send(b, "OnDisable");
                    if (b is MonoBehaviour m) StopRoutines(m);
                }
        }

        /// <summary>The object is the root or below it; with activeOnly, active on the way up.</summary>
        static bool Under(GameObject o, GameObject root, bool activeOnly)
        {
            for (var t = o.transform; t != null; t = t.parent)
            {
                if (t.gameObject == root) return true;
                if (activeOnly && !t.gameObject.active) return false;
            }
            return false;
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.components.Clear();
            foreach (var c in original.components)
            {
                var component = c.CopyTo(copy);
                if (component is Behaviour b) b.awoken = b.started = false;
                if (component is Transform t) copy.transform = t;
                copy.components.Add(component);
            }
            copy.transform.parent = parent;
            copy.active = original.active;
            return copy;
        }

        /// <summary>
        /// The objects go at once and neither OnDisable nor OnDestroy is sent, whereas Unity's
        /// Destroy removes the object after the current Update loop and sends both.
        /// </summary>
        internal static void Destroy(GameObject go)
        {
            foreach (var o in objects.Where(o => Under(o, go, false)).ToList())
            {
                foreach (var m in o.components.OfType<MonoBehaviour>()) StopRoutines(m);
                foreach (var c in o.components) c.destroyed = true;
                o.destroyed = true;
                objects.Remove(o);
            }
        }

        internal static void Load(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var o in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Destroy(o);
                activeScene = new Scene { name = scenes[index].name, buildIndex = index };
            }
            int first = objects.Count;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (var o in objects.Skip(first).ToList())
                foreach (var b in o.components.OfType<Behaviour>().ToList()) Wake(b);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            try { if (!r.steps.MoveNext()) r.stopped = true; }
            catch (Exception e) { Debug.LogError(e); r.stopped = true; }
            if (r.stopped) routines.Remove(r);
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (var r in routines.Where(r => ReferenceEquals(r.owner, owner))) r.stopped = true;
            routines.RemoveAll(r => ReferenceEquals(r.owner, owner));
        }
    }
}
