// Stand-in for the Unity engine, not the engine itself: the engine's side that scripts never see
// (scenes, frames, coroutines, input and triggers), driven by the host example, and the static
// classes that the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        // A frame lasts an eighth of a second, so that waits of whole seconds come out exact.
        public const float FrameTime = 0.125f;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string SceneName { get; private set; }
        public static bool QuitRequested;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string pendingScene;
        static readonly List<Routine> routines = new List<Routine>();
        static bool loading;

        class Routine
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator body;
            public float wait;
        }

        public static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);

        internal static IEnumerable<GameObject> Tree(GameObject o) =>
            new[] { o }.Concat(o.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        // A prefab is an asset for Resources.Load, not an object of the scene.
        public static void AddPrefab(GameObject prefab)
        {
            roots.Remove(prefab);
            prefabs[prefab.name] = prefab;
        }

        // The scene's objects go, but for those kept by DontDestroyOnLoad; the host builds the named
        // scene, then each script on an active object is woken, all before any Start.
        public static void Load(string scene)
        {
            foreach (var o in roots.Where(o => !kept.Contains(o)).ToList()) Object.Destroy(o);
            SceneName = scene;
            Console.WriteLine("scene " + scene);
            loading = true;
            Scenes[scene]();
            loading = false;
            foreach (var o in roots.ToList()) Awake(o);
        }

        internal static void Awake(GameObject o)
        {
            if (loading) return;
            foreach (var script in Tree(o).SelectMany(x => x.components.OfType<MonoBehaviour>()).ToList())
            {
                if (script && !script.awoken && script.gameObject.activeInHierarchy)
                {
                    script.awoken = true;
                    Send(script, "Awake");
                }
            }
        }

        // One frame: a scene asked for in the last one loads, then Start, Update and the coroutines
        // run for active, enabled scripts.
        public static void Frame()
        {
            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
            Time.deltaTime = FrameTime * Time.timeScale;
            var waiting = routines.ToList();
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (var script in Scripts().Where(s => s.started)) Send(script, "Update");
            foreach (var routine in waiting) Resume(routine);
            keysDown.Clear();
        }

        public static void Run(float seconds)
        {
            for (var frames = Math.Ceiling(seconds / FrameTime); frames > 0; frames--) Frame();
        }

        public static void Press(KeyCode key)
        {
            keysDown.Add(key);
            Frame();
        }

        // The mover enters the trigger: both get OnTriggerEnter, and a frame runs. An inactive
        // trigger, or one without a collider, does nothing.
        public static bool Trigger(GameObject mover, GameObject trigger)
        {
            if (!mover || !trigger || !trigger.activeInHierarchy || !trigger.GetComponent<Collider>()) return false;
            foreach (var script in mover.components.OfType<MonoBehaviour>().ToList()) Send(script, "OnTriggerEnter", trigger.GetComponent<Collider>());
            foreach (var script in trigger.components.OfType<MonoBehaviour>().ToList()) Send(script, "OnTriggerEnter", mover.GetComponent<Collider>());
            Frame();
            return true;
        }

        static List<MonoBehaviour> Scripts() =>
            All().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();

        // Calls a script's method by name, private ones too; an exception is printed and the frame
        // goes on, as the engine logs it.
        public static void Send(MonoBehaviour script, string method, params object[] args)
        {
            if (script) Guard(() => script.GetType().GetMethod(method, Methods)?.Invoke(script, args));
        }

        const System.Reflection.BindingFlags Methods =
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var cause = e.InnerException ?? e;
                Console.WriteLine(cause.GetType().Name + ": " + cause.Message);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, string method)
        {
            var routine = new Routine { owner = owner, method = method, body = (IEnumerator)owner.GetType().GetMethod(method, Methods).Invoke(owner, null) };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutine(MonoBehaviour owner, string method) => routines.RemoveAll(r => r.owner == owner && r.method == method);

        // Waits count scaled time, so they stand still while timeScale is 0. A coroutine ends with
        // its object.
        static void Resume(Routine routine)
        {
            if (!routines.Contains(routine)) return;
            if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
            {
                routines.Remove(routine);
                return;
            }
            routine.wait -= Time.deltaTime;
            if (routine.wait <= 0) Step(routine);
        }

        static void Step(Routine routine)
        {
            var more = false;
            Guard(() => more = routine.body.MoveNext());
            if (more) routine.wait = (routine.body.Current as WaitForSeconds)?.seconds ?? 0;
            else routines.Remove(routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        // True only in the frame in which the key is pressed.
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public static class Application
    {
        // The scene loads after the current frame; timeScale is left as it is.
        public static void LoadLevel(string name) => Engine.pendingScene = name;

        // The device's browser and store are the host's: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine("open " + url);

        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Resources
    {
        // The prefab registered under the name, else a blank placeholder of that name (missing art).
        public static Object Load(string path)
        {
            if (Engine.prefabs.TryGetValue(path, out var prefab)) return prefab;
            var blank = new GameObject(path);
            Engine.roots.Remove(blank);
            return blank;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
