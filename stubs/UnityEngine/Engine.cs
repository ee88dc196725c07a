// Stand-in for Unity: the player loop and scene loading. Engine is not Unity API: it is what the
// host (example/, tests/) drives in place of the Unity player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator enumerator;
            public double until;
        }

        /// <summary>The host's builder for each scene name: it makes the scene's objects.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static bool Running { get; internal set; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
        internal static string activeScene, pendingScene;
        /// <summary>Held while a frame runs; Debug.Log takes it too, so other threads log between frames.</summary>
        internal static readonly object frame = new object();
        static double time, fixedTime;

        /// <summary>Unloads whatever is loaded and loads the scene now, with the clock at zero.</summary>
        public static void Start(string scene)
        {
            lock (frame)
            {
                time = fixedTime = Time.time = 0;
                Running = true;
                pendingScene = scene;
                Load();
            }
        }

        /// <summary>One frame of deltaTime seconds of game time.</summary>
        public static void Step(float deltaTime)
        {
            lock (frame) Frame(deltaTime);
        }

        static void Frame(float deltaTime)
        {
            if (!Running) return;
            time += deltaTime;
            Awaken();
            while (fixedTime + Time.fixedDeltaTime <= time + 1e-9)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.time = (float)fixedTime;
                foreach (var b in Live()) Send(b, "FixedUpdate");
                Resume(r => r.enumerator.Current is WaitForFixedUpdate);
            }
            Time.time = (float)time;
            foreach (var b in Live()) Send(b, "Update");
            foreach (var call in invokes.Where(i => i.Item3 <= time).ToArray())
            {
                invokes.Remove(call);
                if (call.Item1) Send(call.Item1, call.Item2);
            }
            Resume(r => !(r.enumerator.Current is WaitForFixedUpdate) && r.until <= time);
            if (pendingScene != null) Load();
            if (!Running) Unload();
        }

        /// <summary>The first active object of the loaded scene with this name, or null.</summary>
        public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal static void Load()
        {
            string scene = pendingScene;
            pendingScene = null;
            if (!Scenes.ContainsKey(scene)) { Debug.Log("Scene '" + scene + "' couldn't be loaded: the host has no such scene"); return; }
            Unload();
            activeScene = scene;
            Scenes[scene]();
            Awaken();
        }

        /// <summary>Destroys the loaded scene's objects: their behaviours get OnDestroy.</summary>
        static void Unload()
        {
            foreach (var go in objects.ToArray()) Object.Destroy(go);
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            EventSystem.current = new EventSystem();
        }

        static List<MonoBehaviour> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components)
            .OfType<MonoBehaviour>().Where(b => b.enabled && !b.destroyed).ToList();

        static void Awaken()
        {
            foreach (var b in Live().Where(b => !b.awoken)) { b.awoken = true; Send(b, "Awake"); }
            foreach (var b in Live().Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
        }

        /// <summary>Calls a message (Awake, Update, an Invoke target ...), private or not; an exception is logged.</summary>
        internal static void Send(MonoBehaviour b, string message)
        {
            var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null) Guard(() => method.Invoke(b, null));
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.Log("Exception: " + (e is TargetInvocationException ? e.InnerException : e)); }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator enumerator)
        {
            var r = new Routine { owner = owner, enumerator = enumerator };
            if (Advance(r)) routines.Add(r);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) =>
            invokes.Add(Tuple.Create(owner, method, (double)Time.time + delay));

        static void Resume(Func<Routine, bool> due)
        {
            foreach (var r in routines.Where(due).ToArray())
                if (routines.Contains(r) && (!r.owner || !Advance(r))) routines.Remove(r);
        }

        static bool Advance(Routine r)
        {
            bool more = false;
            Guard(() => more = r.enumerator.MoveNext());
            if (more && r.enumerator.Current is WaitForSeconds wait) r.until = Time.time + wait.seconds;
            return more;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
