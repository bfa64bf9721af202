// Stand-in for the Unity player itself: object registry, player loop, coroutines and scene loading (engine stand-in, not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Holds the root objects, behaviours, coroutines, queued destroys and pending scene loads, and
    /// drives them one Frame at a time in the Unity player's order: Start, fixed steps, Update,
    /// yield-null coroutines, LateUpdate, end-of-frame coroutines, then destroys and scene loads.
    /// Behaviour messages are found by reflection and cached per type, name and argument count.
    /// Unlike the player, nothing advances unless the caller calls Frame or Run, and time moves by
    /// the fixed FrameStep rather than by the clock.
    /// </summary>
    public static class EngineHost
    {
        public const float FrameStep = 1f / 60f;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        static int assetDepth;
        static int suspendDepth;
        static bool inFrame;
        static bool loading;
        static string dataPath;

        class PendingLoad
        {
            public string name;
            public bool additive;
            public AsyncOperation op;
        }

        public static bool QuitRequested { get; set; }

        public static event Action<string> SceneLoaded;

        public static event Action FrameUpdate;

        // Raised after each FixedUpdate pass (physics stand-ins run their trigger checks on it).
        public static event Action FixedStep;

        public static string DataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (!string.IsNullOrEmpty(env))
                {
                    return env;
                }
                return dataPath ?? System.IO.Path.Combine(AppContext.BaseDirectory, "data");
            }
            set { dataPath = value; }
        }

        public static string LoadedSceneName { get; private set; } = "";

        internal static bool BuildingAssets
        {
            get { return assetDepth > 0; }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterPrefab(string name, Func<GameObject> build)
        {
            prefabBuilders[name] = build;
            prefabs.Remove(name);
        }

        // The prototype of a registered prefab, built once and kept out of every scene (Instantiate clones it).
        public static GameObject Prefab(string name)
        {
            GameObject go;
            if (prefabs.TryGetValue(name, out go) && go != null)
            {
                return go;
            }
            Func<GameObject> build;
            if (!prefabBuilders.TryGetValue(name, out build))
            {
                return null;
            }
            assetDepth++;
            try
            {
                go = build();
            }
            finally
            {
                assetDepth--;
            }
            if (go != null)
            {
                MarkAsset(go);
                prefabs[name] = go;
            }
            return go;
        }

        static void MarkAsset(GameObject go)
        {
            if (go.transform.parent == null)
            {
                roots.Remove(go);
            }
            go.isAsset = true;
            foreach (Transform c in go.transform.children)
            {
                MarkAsset(c.gameObject);
            }
        }

        internal static void MarkInScene(GameObject go)
        {
            go.isAsset = false;
            foreach (Transform c in go.transform.children)
            {
                MarkInScene(c.gameObject);
            }
        }

        // ---- roots and lookups ----

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        // Root objects of the loaded scenes (DontDestroyOnLoad ones included), in load order.
        public static GameObject[] AllRootObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in roots)
            {
                if (!go.destroyed)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }

        // Every object active in the hierarchy, depth first from the roots.
        public static List<GameObject> AllLiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in roots.ToArray())
            {
                CollectLive(go, list);
            }
            return list;
        }

        static void CollectLive(GameObject go, List<GameObject> list)
        {
            if (go.destroyed || !go.activeSelf)
            {
                return;
            }
            list.Add(go);
            foreach (Transform c in go.transform.children)
            {
                CollectLive(c.gameObject, list);
            }
        }

        internal static IEnumerable<Object> FindLiveObjects(Type type)
        {
            foreach (GameObject go in AllLiveObjects())
            {
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name == null)
            {
                return null;
            }
            int slash = name.IndexOf('/');
            if (slash < 0)
            {
                foreach (GameObject go in AllLiveObjects())
                {
                    if (go.name == name)
                    {
                        return go;
                    }
                }
                return null;
            }
            bool rootOnly = slash == 0;
            string path = name.TrimStart('/');
            slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            foreach (GameObject go in AllLiveObjects())
            {
                if (go.name != first || (rootOnly && go.transform.parent != null))
                {
                    continue;
                }
                Transform t = rest.Length == 0 ? go.transform : go.transform.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        // ---- messages by reflection ----

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            methodCache[key] = found;
            return found;
        }

        static bool Invoke(object target, MethodInfo m, object[] args, out object result)
        {
            result = null;
            try
            {
                result = m.Invoke(target, args);
                return true;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return false;
        }

        // Calls a parameterless method by name (on a behaviour or a ScriptableObject); returns what it returned.
        internal static object CallMessage(object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 0);
            object result = null;
            if (m != null)
            {
                Invoke(target, m, null, out result);
            }
            return result;
        }

        internal static bool SendMessageTo(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                {
                    continue;
                }
                MethodInfo m = FindMethod(mb.GetType(), name, 1) ?? FindMethod(mb.GetType(), name, 0);
                if (m == null)
                {
                    continue;
                }
                received = true;
                object result;
                Invoke(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : null, out result);
                IEnumerator routine = result as IEnumerator;
                if (routine != null)
                {
                    StartCoroutine(mb, routine);
                }
            }
            return received;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m == null)
            {
                return;
            }
            object result;
            Invoke(mb, m, null, out result);
            IEnumerator routine = result as IEnumerator;
            if (routine != null)
            {
                StartCoroutine(mb, routine);
            }
        }

        // ---- lifecycle ----

        internal static void RegisterBehaviour(MonoBehaviour mb)
        {
            behaviours.Add(mb);
        }

        // Brings every behaviour under the object in line with its state: Awake once live, OnEnable/OnDisable as
        // live-and-enabled changes, coroutines stopped once not live.
        internal static void Sync(GameObject go)
        {
            if (suspendDepth > 0 || go.isAsset || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                {
                    continue;
                }
                if (!mb.awoken && go.IsLive)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                bool want = go.IsLive && mb.enabled && !mb.destroyed;
                if (want && !mb.onEnableCalled)
                {
                    mb.onEnableCalled = true;
                    Call(mb, "OnEnable");
                }
                else if (!want && mb.onEnableCalled)
                {
                    mb.onEnableCalled = false;
                    Call(mb, "OnDisable");
                }
                if (!go.IsLive)
                {
                    StopCoroutines(mb, null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (!child.destroyed)
                {
                    Sync(child.gameObject);
                }
            }
        }

        // Runs the action with Awake/OnEnable held back, then brings the given object (else every root) in line.
        internal static void Suspended(Action action, Func<GameObject> only = null)
        {
            suspendDepth++;
            try
            {
                action();
            }
            finally
            {
                suspendDepth--;
            }
            if (suspendDepth == 0 && only != null)
            {
                Sync(only());
            }
            else if (suspendDepth == 0)
            {
                foreach (GameObject go in roots.ToArray())
                {
                    Sync(go);
                }
            }
        }

        // ---- destroying ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.destroyQueued = true;
            }
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c is Transform)
            {
                Debug.LogError("Destroying a Transform is not allowed; destroy its GameObject.");
                return;
            }
            if (c != null)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    if (mb.onEnableCalled)
                    {
                        mb.onEnableCalled = false;
                        Call(mb, "OnDisable");
                    }
                    if (mb.awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                    StopCoroutines(mb, null);
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
                if (c.gameObject != null)
                {
                    c.gameObject.components.Remove(c);
                }
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                list.Add(mb);
            }
            foreach (MonoBehaviour mb in list)
            {
                if (mb.onEnableCalled && !mb.destroyed)
                {
                    mb.onEnableCalled = false;
                    Call(mb, "OnDisable");
                }
            }
            foreach (MonoBehaviour mb in list)
            {
                if (mb.awoken && !mb.destroyed)
                {
                    Call(mb, "OnDestroy");
                }
            }
            if (go.destroyed)
            {
                return;
            }
            Transform parent = go.transform.parent;
            if (parent != null)
            {
                parent.children.Remove(go.transform);
            }
            else
            {
                roots.Remove(go);
            }
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    StopCoroutines(mb, null);
                    behaviours.Remove(mb);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        static void ProcessDestroyQueue()
        {
            if (destroyQueue.Count == 0)
            {
                return;
            }
            List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                if (destroyQueue[i].Value <= Time.time)
                {
                    due.Add(destroyQueue[i]);
                    destroyQueue.RemoveAt(i);
                    i--;
                }
            }
            foreach (KeyValuePair<Object, float> entry in due)
            {
                DestroyNow(entry.Key);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.gameObject == null || !owner.gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            c.stack.Add(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner != owner || c.finished)
                {
                    continue;
                }
                if (routine != null && c.routine != routine)
                {
                    continue;
                }
                c.Stop();
            }
        }

        static void Step(Coroutine c)
        {
            c.lastStepFrame = Time.frameCount;
            while (!c.finished)
            {
                if (c.owner.destroyed || c.owner.gameObject == null || !c.owner.gameObject.IsLive)
                {
                    c.Stop();
                    return;
                }
                IEnumerator top = c.stack[c.stack.Count - 1];
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Stop();
                    return;
                }
                if (c.finished)
                {
                    return;
                }
                if (!moved)
                {
                    c.stack.RemoveAt(c.stack.Count - 1);
                    if (c.stack.Count == 0)
                    {
                        c.finished = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    c.stack.Add(nested);
                    continue;
                }
                c.waitingFor = y;
                WaitForSeconds wait = y as WaitForSeconds;
                if (wait != null)
                {
                    c.resumeTime = Time.time + wait.seconds;
                }
                return;
            }
        }

        enum Phase
        {
            Update,
            EndOfFrame,
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            object y = c.waitingFor;
            if (y is WaitForEndOfFrame)
            {
                return phase == Phase.EndOfFrame;
            }
            if (phase != Phase.Update || c.lastStepFrame >= Time.frameCount)
            {
                return false;
            }
            if (y is WaitForSeconds)
            {
                return Time.time >= c.resumeTime;
            }
            Coroutine other = y as Coroutine;
            if (other != null)
            {
                return other.finished;
            }
            AsyncOperation op = y as AsyncOperation;
            if (op != null)
            {
                return op.isDone;
            }
            // Any value not matched above, such as null or a yield instruction this host does not
            // know, resumes at the next frame's Update pass; Unity gives some of its own
            // instructions, such as WaitForFixedUpdate, other timings.
            return true;
        }

        static void RunCoroutines(Phase phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.finished && Ready(c, phase))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.finished);
        }

        // ---- scenes ----

        // The load happens at the end of the frame, as in the engine (input events too run inside a
        // frame there); only the host's first load, with no scene loaded yet, is immediate.
        public static void LoadScene(string name)
        {
            if (inFrame || loading || LoadedSceneName != "")
            {
                PendingLoad p = new PendingLoad();
                p.name = name;
                pendingLoads.Add(p);
            }
            else
            {
                DoLoad(name, false);
            }
        }

        internal static AsyncOperation LoadSceneAsync(string name, bool additive)
        {
            PendingLoad p = new PendingLoad();
            p.name = name;
            p.additive = additive;
            p.op = new AsyncOperation();
            pendingLoads.Add(p);
            return p.op;
        }

        static void AdvanceLoads()
        {
            foreach (PendingLoad p in pendingLoads)
            {
                if (p.op != null && p.op.progress < 0.9f)
                {
                    // Unlike Unity, where progress follows the real load, an async load gains 0.45
                    // per frame: asked for during Update in frame 1, it reads 0.45 after that
                    // frame's advance and 0.9 in frame 2, then loads at the end of frame 2 if
                    // allowSceneActivation is set; as in Unity, progress holds at 0.9 while
                    // activation is off.
                    p.op.progress = Math.Min(0.9f, p.op.progress + 0.45f);
                }
            }
        }

        // Loads asked for during this frame; ones asked for while these load wait for the next frame.
        static void ProcessLoads()
        {
            foreach (PendingLoad p in pendingLoads.ToArray())
            {
                if (p.op != null && (p.op.progress < 0.9f || !p.op.allowSceneActivation))
                {
                    continue;
                }
                pendingLoads.Remove(p);
                DoLoad(p.name, p.additive);
                if (p.op != null)
                {
                    p.op.progress = 1f;
                    p.op.isDone = true;
                }
            }
        }

        static void DoLoad(string name, bool additive)
        {
            Action build;
            if (name == null || !scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in roots.ToArray())
                {
                    if (!go.dontDestroyOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                LoadedSceneName = name;
            }
            loading = true;
            try
            {
                Suspended(build);
                Raise(SceneLoaded, name);
            }
            finally
            {
                loading = false;
            }
        }

        // ---- the player loop ----

        public static void Frame()
        {
            inFrame = true;
            try
            {
                // Each frame hands Time the fixed FrameStep (1/60 s), where the Unity player uses
                // measured elapsed time, so Run(1f) plays Math.Round(60) = 60 frames whatever the
                // wall clock does.
                Time.BeginFrame(FrameStep);
                Input.BeginFrame();
                CallStarts();
                while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
                {
                    Time.BeginFixed();
                    CallAll("FixedUpdate");
                    Raise(FixedStep);
                    Time.EndFixed();
                }
                CallStarts();
                CallAll("Update");
                Raise(FrameUpdate);
                RunCoroutines(Phase.Update);
                AdvanceLoads();
                CallAll("LateUpdate");
                RunCoroutines(Phase.EndOfFrame);
                // Queued destroys run after the end-of-frame coroutines, so those still see an
                // object that Destroy was called on this frame; in Unity a plain Destroy takes
                // effect before rendering, ahead of WaitForEndOfFrame.
                ProcessDestroyQueue();
                ProcessLoads();
            }
            finally
            {
                inFrame = false;
            }
        }

        // Handlers run one by one; an exception is logged as the engine does and the rest still run.
        static void Raise(Delegate handlers, params object[] args)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try
                {
                    d.DynamicInvoke(args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameStep);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.onEnableCalled)
                {
                    list.Add(mb);
                }
            }
            return list;
        }

        // Calls the method on every started behaviour that is still live and enabled when its turn comes.
        static void CallAll(string name)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.started && mb.onEnableCalled && !mb.destroyed)
                {
                    Call(mb, name);
                }
            }
        }

        static void CallStarts()
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (!mb.started && mb.onEnableCalled && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                DestroyNow(go);
            }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            pendingLoads.Clear();
            foreach (GameObject go in prefabs.Values)
            {
                MarkDestroyed(go);
            }
            prefabs.Clear();
            suspendDepth = 0;
            assetDepth = 0;
            inFrame = false;
            loading = false;
            QuitRequested = false;
            LoadedSceneName = "";
            Time.Reset();
            Input.Reset();
            Resources.Reset();
        }
    }
}
