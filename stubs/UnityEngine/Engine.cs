// Not a Unity type: the host-facing side of the engine stand-in (scenes, frame loop, object lifecycle, clicks).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<GameObject> prefabs = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly List<string> log = new List<string>();
        internal static int suspended;
        internal static bool inFrame, inEndOfFrame;
        internal static string activeScene = "";
        internal static int activeSceneIndex = -1;
        static string pendingScene;
        static AsyncOperation pendingOp;
        static GameObject mouseTarget;
        static float fixedAccum;

        public static List<string> Log => log;
        public static bool EchoLog { get; set; } = true;
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build)
        {
            if (!builders.ContainsKey(name)) sceneOrder.Add(name);
            builders[name] = build;
        }

        internal static int SceneIndex(string name) => sceneOrder.IndexOf(name);
        internal static int SceneCount => sceneOrder.Count;
        internal static string SceneName(int index) => index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null;

        public static void Reset()
        {
            foreach (var go in AllObjects().Concat(prefabs.SelectMany(p => p.Walk(true))).ToList())
            {
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            roots.Clear();
            prefabs.Clear();
            pendingDestroys.Clear();
            Coroutines.all.Clear();
            Invokes.Clear();
            GUIRecorder.ResetAll();
            Input.ResetAll();
            log.Clear();
            activeScene = ""; activeSceneIndex = -1;
            pendingScene = null; pendingOp = null; mouseTarget = null;
            suspended = 0; inFrame = inEndOfFrame = false; fixedAccum = 0f;
            Time.ResetAll();
            PlayerPrefs.Invalidate();
            QuitRequested = false;
        }

        public static void LoadFirstScene(string name) => DoLoad(name, null);

        // Not in the brief's list: turns a root object into a prefab asset, as Unity's prefabs are. It leaves the
        // scene (no messages, no Update, not seen by Find/FindObjectOfType/raycasts), survives scene loads, and
        // Instantiate copies it; the copies are scene objects, active if `active`. Made inside a builder, its
        // components never get Awake.
        public static GameObject MakePrefab(GameObject go, bool active = true)
        {
            if (!go) return go;
            if (go.transform.parentT != null) go.transform.SetParent(null, true);
            roots.Remove(go);
            if (!prefabs.Contains(go)) prefabs.Add(go);
            go.isAsset = true;
            go.activeSelfFlag = active;
            Reconcile(go);
            return go;
        }

        public static void Frame(float dt = 1f / 60f)
        {
            inFrame = true;
            try
            {
                Time.Advance(dt);
                Input.BeginFrame();
                MouseEvents();
                StartPhase();
                fixedAccum += Time.deltaTime;
                for (int i = 0; fixedAccum >= Time.fixedDeltaTime && i < 10; i++)
                {
                    fixedAccum -= Time.fixedDeltaTime;
                    Broadcast("FixedUpdate");
                }
                if (fixedAccum > Time.fixedDeltaTime) fixedAccum = 0f;
                Broadcast("Update");
                Coroutines.RunFrame();
                Invokes.Run();
                foreach (var c in LiveComponents().ToList())
                    if (!c.destroyed && c.isLive) c.EngineTick(Time.deltaTime, Time.unscaledDeltaTime);
                Broadcast("LateUpdate");
                GUIRecorder.BeginPass();
                Broadcast("OnGUI");
                GUIRecorder.EndPass();
                inEndOfFrame = true;
                Coroutines.RunEndOfFrame();
                inEndOfFrame = false;
                // Objects passed to Destroy during this frame stay alive through LateUpdate, OnGUI
                // and end-of-frame coroutines, unlike Unity, which destroys them before rendering,
                // so they are already gone when its end-of-frame coroutines run.
                RunDestroys();
                if (pendingScene != null)
                {
                    string s = pendingScene; var op = pendingOp;
                    pendingScene = null; pendingOp = null;
                    DoLoad(s, op);
                }
                Input.EndFrame();
            }
            finally { inFrame = false; inEndOfFrame = false; }
        }

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            int n = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < n; i++) Frame(dt);
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (var c in LiveMonoBehaviours(false).ToList())
                if (!c.destroyed) Messages.Call(c, "OnApplicationPause", paused);
            foreach (var c in LiveMonoBehaviours(false).ToList())
                if (!c.destroyed) Messages.Call(c, "OnApplicationFocus", !paused);
        }

        internal static void ApplicationQuit()
        {
            QuitRequested = true;
            foreach (var c in LiveMonoBehaviours(false).ToList())
                if (!c.destroyed) Messages.Call(c, "OnApplicationQuit");
        }

        public static IEnumerable<GameObject> Roots() => roots.Where(g => !g.destroyed).ToList();

        public static IEnumerable<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (var r in roots.ToArray()) Collect(r, list);
            return list;
        }
        static void Collect(GameObject g, List<GameObject> list)
        {
            if (g.destroyed) return;
            list.Add(g);
            foreach (var c in g.transform.children.ToArray()) Collect(c.go, list);
        }

        public static void Click(Vector2 screenPoint)
        {
            Input.SetMousePosition(screenPoint);
            Input.SetMouseButton(0, true);
            Frame();
            Input.SetMouseButton(0, false);
            Frame();
        }

        // ---- object lifecycle ----

        internal static void Register(GameObject go) => roots.Add(go);

        // Brings OnEnable/OnDisable (and a first Awake) in line with the object's active-in-hierarchy state.
        internal static void Reconcile(GameObject go)
        {
            if (suspended > 0 || go.destroyed) return;
            ReconcileTree(go);
        }

        static void ReconcileTree(GameObject go)
        {
            if (go.destroyed) return;
            bool actual = go.activeInHierarchy;
            go.lifecycleActive = actual;
            foreach (var c in go.components.ToArray())
            {
                if (actual)
                {
                    if (!go.activeInHierarchy || go.destroyed) break;
                    Enliven(c);
                }
                else
                {
                    Deaden(c);
                    if (c is MonoBehaviour mb) Coroutines.StopOwner(mb);
                }
            }
            foreach (var ch in go.transform.children.ToArray()) ReconcileTree(ch.go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (suspended > 0) return;
            if (c.go.lifecycleActive && c.go.activeInHierarchy) Enliven(c);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (suspended > 0 || b.destroyed || b.go == null || !b.go.lifecycleActive) return;
            if (b.enabledFlag) Enliven(b); else Deaden(b);
        }

        static void Enliven(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Messages.Call(c, "Awake");
                if (c.destroyed || !c.go.activeInHierarchy) return;
            }
            bool enabled = !(c is Behaviour b) || b.enabledFlag;
            if (enabled && !c.isLive)
            {
                c.isLive = true;
                if (c is MonoBehaviour) Messages.Call(c, "OnEnable");
            }
        }

        static void Deaden(Component c)
        {
            if (!c.isLive) return;
            c.isLive = false;
            if (c is MonoBehaviour) Messages.Call(c, "OnDisable");
        }

        internal static void DestroyNow(Object obj, bool messages)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            if (obj is GameObject go)
            {
                var all = go.Walk(true).ToList();
                if (messages)
                {
                    foreach (var g in all) foreach (var c in g.components.ToArray()) Deaden(c);
                    foreach (var g in all) foreach (var c in g.components.ToArray())
                            if (c.awoken && c is MonoBehaviour && !c.destroyed) Messages.Call(c, "OnDestroy");
                }
                if (go.destroyed) return;
                var t = go.transform;
                if (t.parentT != null) t.parentT.children.Remove(t); else { roots.Remove(go); prefabs.Remove(go); }
                foreach (var g in all)
                {
                    foreach (var c in g.components)
                    {
                        if (c is MonoBehaviour mb) { Coroutines.StopOwner(mb); Invokes.Cancel(mb, null); }
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                }
                if (mouseTarget == go) mouseTarget = null;
            }
            else if (obj is Component comp)
            {
                if (messages)
                {
                    Deaden(comp);
                    if (comp.awoken && comp is MonoBehaviour && !comp.destroyed) Messages.Call(comp, "OnDestroy");
                }
                if (comp is MonoBehaviour mb) { Coroutines.StopOwner(mb); Invokes.Cancel(mb, null); }
                comp.go?.components.Remove(comp);
                comp.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void RunDestroys()
        {
            for (int pass = 0; pass < 10 && pendingDestroys.Count > 0; pass++)
            {
                var due = pendingDestroys.Where(p => p.at <= Time.time).ToList();
                if (due.Count == 0) break;
                pendingDestroys.RemoveAll(p => p.at <= Time.time);
                foreach (var p in due) DestroyNow(p.obj, true);
            }
        }

        // ---- scenes ----

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            pendingScene = name;
            pendingOp = op;
        }

        static void DoLoad(string name, AsyncOperation op)
        {
            // The current scene's objects are destroyed before the name is checked, so an
            // unregistered name still clears the scene and becomes activeScene with index -1,
            // whereas Unity logs the error and leaves the current scene loaded.
            foreach (var r in roots.ToArray()) if (!r.dontDestroyOnLoad) DestroyNow(r, true);
            pendingDestroys.RemoveAll(p => p.obj.destroyed);
            activeScene = name ?? "";
            activeSceneIndex = SceneIndex(name);
            Time.LevelLoaded();
            if (name != null && builders.TryGetValue(name, out var build))
            {
                suspended++;
                try { build(); }
                catch (Exception e) { Debug.LogException(e); }
                finally { suspended--; }
                foreach (var r in roots.ToArray()) Reconcile(r);
            }
            else Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            // The operation is marked done in the same step that builds the scene, at the end of
            // the frame the load was requested in, while in Unity an async load usually spans
            // several frames.
            if (op != null) op.isDone = true;
            foreach (var c in LiveMonoBehaviours(false).ToList())
                if (!c.destroyed) Messages.Call(c, "OnLevelWasLoaded", activeSceneIndex);
        }

        // ---- per-frame phases ----

        static IEnumerable<Component> LiveComponents()
        {
            var stack = new Stack<GameObject>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i]);
            while (stack.Count > 0)
            {
                var g = stack.Pop();
                if (g.destroyed || !g.activeSelfFlag) continue;
                foreach (var c in g.components) yield return c;
                var ch = g.transform.children;
                for (int i = ch.Count - 1; i >= 0; i--) stack.Push(ch[i].go);
            }
        }

        // MonoBehaviours on active objects: awake ones (liveOnly = false) or enabled ones (liveOnly = true).
        static IEnumerable<MonoBehaviour> LiveMonoBehaviours(bool liveOnly) =>
            LiveComponents().OfType<MonoBehaviour>().Where(c => liveOnly ? c.isLive : c.awoken).ToList();

        static void StartPhase()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = LiveMonoBehaviours(true).Where(c => !c.started).ToList();
                if (pending.Count == 0) return;
                foreach (var c in pending)
                {
                    if (c.destroyed || !c.isLive || c.started) continue;
                    c.started = true;
                    Messages.Call(c, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (var c in LiveMonoBehaviours(true).ToList())
                if (!c.destroyed && c.isLive && c.started && Messages.Has(c, message)) Messages.Call(c, message);
        }

        /// <summary>
        /// Only OnMouseDown, OnMouseUp and OnMouseUpAsButton are sent here, whereas Unity also
        /// sends OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseDrag.
        /// </summary>
        static void MouseEvents()
        {
            if (Input.GetMouseButtonDown(0))
            {
                var col = Physics2D.PickScreen(Input.mousePosition);
                mouseTarget = col != null ? col.gameObject : null;
                if (mouseTarget) Messages.SendToObject(mouseTarget, "OnMouseDown", null);
            }
            if (Input.GetMouseButtonUp(0) && mouseTarget)
            {
                var target = mouseTarget;
                mouseTarget = null;
                Messages.SendToObject(target, "OnMouseUp", null);
                var col = Physics2D.PickScreen(Input.mousePosition);
                if (col != null && col.gameObject == target) Messages.SendToObject(target, "OnMouseUpAsButton", null);
            }
        }

        internal static void AddLog(string line)
        {
            log.Add(line);
            if (EchoLog) Console.Error.WriteLine(line);
        }
    }
}
