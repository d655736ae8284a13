// Stand-in for the Unity engine: the player's frame loop, scene loading and script messages.
// The host registers scene builders in build order and drives frames; simulated time only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.02f;
        public static int frame;
        internal static int hold;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOp;
        internal static string sceneName;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static IEnumerable<GameObject> All => objects.Where(o => !o.destroyed);

        // A scene object by name, active ones first; prefabs are not in any scene.
        public static GameObject Find(string name) => All.Where(o => o.name == name && !o.transform.root.gameObject.prefab)
            .OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();

        // Marks a host-made object as a prefab: its scripts run only in its copies.
        public static GameObject Prefab(GameObject go) { go.prefab = true; return go; }

        // Clears the whole world and every stand-in, for a fresh start (tests).
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) Kill(go);
            objects.Clear(); toDestroy.Clear(); coroutines.Clear(); tickers.Clear(); scenes.Clear();
            pendingScene = sceneName = null; pendingOp = null; hold = 0; frame = 0;
            Time.timeScale = 1; Time.time = 0;
            Input.down.Clear(); Input.touches = new Touch[0];
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            WWW.offline = false;
            Facebook.Unity.FB.Reset();
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
            UnityEngine.Advertisements.Advertisement.ready = false;
        }

        public static void LoadScene(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) throw new ArgumentException("No scene named " + name);
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.kept && !o.prefab).ToArray()) Kill(go);
            sceneName = name;
            int first = objects.Count;
            hold++;
            try { scenes[index].build(); }
            finally { hold--; }
            foreach (var go in objects.Skip(first).Where(o => o.transform.parent == null).ToArray()) Activate(go);
        }

        internal static void Load(string name) => pendingScene = name;

        internal static AsyncOperation LoadAsync(string name)
        {
            pendingOp = new AsyncOperation { scene = name };
            return pendingOp;
        }

        internal static string SceneAt(int index) => scenes[index].name;

        // One frame: Start for new scripts, FixedUpdate, Update, coroutines, tickers, end of frame.
        public static void Frame()
        {
            frame++;
            // Every frame advances time by exactly step times timeScale, so 0.02 s at normal
            // speed, where Unity measures the real time that passed.
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.live).ToArray();
            foreach (var b in live.Where(b => !b.started && b.live))
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            // FixedUpdate runs exactly once per frame while time runs and never while paused,
            // whereas Unity may run it several times or not at all in one frame depending on its
            // fixed timestep.
            if (Time.timeScale > 0) foreach (var b in live) if (b.live) Call(b, "FixedUpdate");
            foreach (var b in live) if (b.live) Call(b, "Update");
            Resume(false);
            foreach (var t in tickers.ToArray()) if (!t()) tickers.Remove(t);
            Resume(true);
            foreach (var o in toDestroy.ToArray()) Kill(o);
            toDestroy.Clear();
            Input.down.Clear();
            Input.touches = new Touch[0];
            // An async load with activation allowed finishes at the end of the current frame
            // instead of over several frames as in Unity, and isDone turns true just before the
            // scene is built.
            if (pendingOp != null && pendingOp.allowSceneActivation) { pendingScene = pendingOp.scene; pendingOp.isDone = true; pendingOp = null; }
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / step); i++) Frame();
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) { coroutines.Remove(co); continue; }
                if (!(co.wait is WaitForEndOfFrame) && co.frame == frame) continue;
                bool ready = co.wait switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    WaitForSeconds w => !endOfFrame && Time.time + 1e-4f >= co.since + w.seconds,
                    WWW w => !endOfFrame && w.isDone,
                    AsyncOperation a => !endOfFrame && a.isDone,
                    _ => !endOfFrame
                };
                if (ready) Step(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        internal static void Step(Coroutine co)
        {
            try
            {
                if (co.routine.MoveNext()) { co.wait = co.routine.Current; co.since = Time.time; co.frame = frame; }
                else co.done = true;
            }
            catch (Exception e) { co.done = true; Report(e); }
        }

        // Runs Awake/OnEnable or OnDisable for the scripts whose active state changed.
        internal static void Activate(GameObject go, bool children = true)
        {
            if (hold > 0 || go.destroyed) return;
            bool act = go.activeInHierarchy;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (act && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
                if (act && b.on && !b.live && go.activeInHierarchy) { b.live = true; Call(b, "OnEnable"); }
                if ((!act || !b.on) && b.live) Disable(b);
            }
            if (children) foreach (var c in go.transform.children.ToArray()) Activate(c.gameObject);
        }

        // OnDisable, and the behaviour's coroutines stop.
        static void Disable(MonoBehaviour b)
        {
            b.live = false;
            // Every coroutine of the behaviour stops here, also when only its enabled flag went
            // off, while Unity stops them only when the GameObject is deactivated or the behaviour
            // destroyed.
            foreach (var co in coroutines) if (co.owner == (object)b) co.done = true;
            Call(b, "OnDisable");
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var c in go.transform.children.ToArray()) Kill(c.gameObject);
                foreach (var b in go.components.OfType<MonoBehaviour>())
                {
                    if (b.live) Disable(b);
                    if (b.awoken) Call(b, "OnDestroy");
                    b.destroyed = true;
                }
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && b.live) Disable(b);
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        static object Call(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var m))
                messages[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return m == null ? null : Invoke(b, m, null);
        }

        // An exception in a script is printed and the loop goes on, as in Unity.
        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        static void Report(Exception e) => Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }
}
