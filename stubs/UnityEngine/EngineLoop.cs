// Stand-in for the Unity engine (no engine; nothing is drawn): the frame loop the host drives — life-cycle
// messages, Update/LateUpdate, coroutines, Invoke, end-of-frame destroys — plus Time and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine: RunFrame() runs one frame; Reset() forgets every object, scene and clock.</summary>
    public static class EngineLoop
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        // What the lists above hold, for a quick look-up; destroyed entries leave the lists at the end of the frame.
        static readonly HashSet<Object> s_Listed = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        static int s_Killed;
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool s_InEndOfFrame;

        class InvokeEntry { public MonoBehaviour Owner; public string Method; public float Time; public float Rate; }

        /// <summary>Runs one frame: Start for new behaviours, Update, Invoke, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void RunFrame()
        {
            Time.Advance();
            SceneManager.DoPendingLoads();
            RunStarts();
            Input.SendMouseEvents();
            foreach (var b in s_Behaviours.ToArray()) if (b.m_Live) { if (!b.m_Started) RunStart(b); Call(b, "Update"); }
            foreach (var inv in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(inv) || Time.time < inv.Time) continue;
                if (Object.IsDead(inv.Owner)) { s_Invokes.Remove(inv); continue; }
                if (inv.Rate > 0f) inv.Time += inv.Rate; else s_Invokes.Remove(inv);
                Call(inv.Owner, inv.Method);
            }
            StepCoroutines(false);
            foreach (var b in s_Behaviours.ToArray()) if (b.m_Live && b.m_Started) Call(b, "LateUpdate");
            s_InEndOfFrame = true;
            StepCoroutines(true);
            s_InEndOfFrame = false;
            foreach (var d in s_Destroys.ToArray())
                if (d.Value <= Time.time) { s_Destroys.Remove(d); DestroyNow(d.Key); }
            if (s_Killed > 0)
            {
                s_Killed = 0;
                s_Objects.RemoveAll(g => g.m_Destroyed && s_Listed.Remove(g));
                s_Behaviours.RemoveAll(b => b.m_Destroyed && s_Listed.Remove(b));
            }
            Input.EndFrame();
            Time.m_FrameCount++;
        }

        /// <summary>For tests: forgets every object, coroutine, invoke, scene load and restarts the clock.</summary>
        public static void Reset()
        {
            foreach (var go in s_Objects) { go.m_Destroyed = true; foreach (var c in go.m_Components) c.m_Destroyed = true; }
            s_Objects.Clear(); s_Behaviours.Clear(); s_PendingStart.Clear(); s_Coroutines.Clear(); s_Listed.Clear();
            s_Invokes.Clear(); s_Destroys.Clear();
            Resources.ClearCache();
            SceneManager.ResetScenes();
            Time.ResetClock();
            Application.QuitRequested = false;
        }

        /// <summary>Makes a scene root carrying the given components; their null serialized references get blank
        /// child objects first (as for an instantiated prefab), then Awake/OnEnable run.</summary>
        public static GameObject CreateRoot(string name, params Type[] components) { return CreateRoot(name, null, components); }
        /// <summary>The same, with the values the scene holds set on it (prefabValues) before it wakes.</summary>
        public static GameObject CreateRoot(string name, Action<GameObject> prefabValues, params Type[] components)
        {
            var go = new GameObject(name) { m_ActiveSelf = false };
            foreach (var t in components) go.AddComponent(t);
            Cloner.FillBlanks(go);
            if (prefabValues != null) prefabValues(go);
            go.SetActive(true);
            return go;
        }

        /// <summary>The app goes to the background (paused) or comes back: every live behaviour gets OnApplicationFocus and
        /// OnApplicationPause, in the order a phone gives them.</summary>
        public static void Pause(bool paused)
        {
            var live = s_Behaviours.Where(b => b.m_Live).ToArray();
            foreach (var name in paused ? new[] { "OnApplicationFocus", "OnApplicationPause" } : new[] { "OnApplicationPause", "OnApplicationFocus" })
                foreach (var b in live) if (b.m_Live) Call(b, name, name == "OnApplicationPause" ? paused : !paused, true);
        }

        /// <summary>How recently the object or one of its parents was made or shown: higher is later (drawn above).</summary>
        public static int ShownOrder(GameObject go)
        {
            int order = 0;
            for (var t = go.transform; !ReferenceEquals(t, null); t = t.m_Parent) order = Math.Max(order, t.m_GameObject.m_ShownAt);
            return order;
        }

        /// <summary>All objects in the scene (not loaded prefab templates), alive.</summary>
        public static IEnumerable<GameObject> SceneObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToArray(); }

        internal static int s_Shown;
        internal static void Register(GameObject go) { if (s_Listed.Add(go)) s_Objects.Add(go); go.m_ShownAt = ++s_Shown; }

        /// <summary>The parts of that kind on the active objects, found from the scene's roots down.</summary>
        internal static List<T> ActiveParts<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var g in s_Objects) if (!g.m_Destroyed && ReferenceEquals(g.transform.m_Parent, null)) CollectParts(g, list);
            return list;
        }
        static void CollectParts<T>(GameObject g, List<T> list) where T : Component
        {
            if (!g.m_ActiveSelf) return;
            foreach (var c in g.m_Components) if (c is T && !c.m_Destroyed) list.Add((T)c);
            foreach (var ch in g.transform.m_Children) CollectParts(ch.gameObject, list);
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type)) return SceneObjects().Where(g => g.activeInHierarchy).Cast<Object>();
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components)
                .Where(c => type.IsInstanceOfType(c) && !c.m_Destroyed && (!(c is Behaviour) || ((Behaviour)c).m_Enabled)).Cast<Object>();
        }

        /// <summary>Brings the life-cycle state of the behaviours under go (or of one component) in line with
        /// its active/enabled state: Awake once, then OnEnable/OnDisable on each change.</summary>
        internal static void Reconcile(GameObject go, Component only = null)
        {
            if (go.m_Destroyed || !go.m_InScene) return;
            bool active = go.activeInHierarchy;
            foreach (var c in only != null ? new[] { only } : go.m_Components.ToArray())
            {
                var b = c as MonoBehaviour;
                if (b == null || b.m_Destroyed) continue;
                if (active && !b.m_Awoken)
                {
                    b.m_Awoken = true;
                    if (s_Listed.Add(b)) s_Behaviours.Add(b);
                    s_PendingStart.Add(b);
                    Call(b, "Awake");
                    if (b.m_Destroyed || go.m_Destroyed || !go.activeInHierarchy) continue;
                }
                bool live = active && b.m_Enabled && b.m_Awoken;
                if (live && !b.m_Live) { b.m_Live = true; Call(b, "OnEnable"); }
                else if (!live && b.m_Live)
                {
                    b.m_Live = false;
                    Call(b, "OnDisable");
                    if (!go.activeInHierarchy) StopCoroutines(b, x => true);
                }
            }
            if (only == null)
                foreach (var ch in go.transform.m_Children.ToArray()) Reconcile(ch.gameObject);
        }

        static void RunStarts()
        {
            foreach (var b in s_PendingStart.ToArray())
                if (!b.m_Destroyed && !b.m_Started && b.m_Live) RunStart(b);
            s_PendingStart.RemoveAll(b => b.m_Destroyed || b.m_Started);
        }
        static void RunStart(MonoBehaviour b) { b.m_Started = true; Call(b, "Start"); }

        /// <summary>Calls a life-cycle or named method (private or public, no arguments, or one when a value is
        /// given) if the object's class declares one; an IEnumerator result runs as a coroutine. Exceptions are logged.</summary>
        internal static bool Call(Object target, string name, object value = null, bool allowArg = false)
        {
            var m = FindMethod(target.GetType(), name, 0);
            object[] args = null;
            if (m == null && allowArg) { m = FindMethod(target.GetType(), name, 1); if (m != null) args = new[] { value }; }
            if (m == null) return false;
            try
            {
                var r = m.Invoke(target, args);
                if (r is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)r, name);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
                if (m != null) break;
            }
            s_Methods[key] = m;
            return m;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_Method = method };
            co.m_Stack.Push(routine);
            if (owner == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object is inactive!");
                co.m_Done = true;
                return co;
            }
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in s_Coroutines.Where(c => c.m_Owner == (object)owner && which(c)).ToArray())
            {
                c.m_Done = true;
                s_Coroutines.Remove(c);
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (Object.IsDead(co.m_Owner)) { co.m_Done = true; s_Coroutines.Remove(co); continue; }
                if (co.m_Wait is WaitForEndOfFrame != endOfFrame) continue;
                if (!IsReady(co)) continue;
                Advance(co);
            }
        }

        static bool IsReady(Coroutine co)
        {
            object w = co.m_Wait;
            if (w == null || w is WaitForEndOfFrame || w is WaitForFixedUpdate) return co.m_Frame < Time.frameCount || s_InEndOfFrame;
            if (w is WaitForSeconds) return Time.time >= co.m_Until;
            if (w is Coroutine) return ((Coroutine)w).m_Done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            return co.m_Frame < Time.frameCount;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); moved = false; co.m_Stack.Clear(); }
                if (co.m_Done) return;
                if (!moved)
                {
                    if (co.m_Stack.Count > 0) co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { co.m_Done = true; s_Coroutines.Remove(co); return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator) { co.m_Stack.Push((IEnumerator)cur); continue; }
                co.m_Wait = cur;
                co.m_Frame = Time.frameCount;
                if (cur is WaitForSeconds) co.m_Until = Time.time + ((WaitForSeconds)cur).m_Seconds;
                return;
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + time, Rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { s_Invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method)); }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return s_Invokes.Any(i => i.Owner == (object)owner && (method == null || i.Method == method)); }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay) { s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        /// <summary>Destroys at once: OnDisable and OnDestroy run, the object leaves its parent and compares equal to null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsDead(obj)) return;
            var go = obj as GameObject;
            var comp = obj as Component;
            if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            if (go == null && comp == null) { obj.m_Destroyed = true; return; }
            if (comp != null)
            {
                KillComponent(comp);
                comp.gameObject.m_Components.Remove(comp);
                return;
            }
            var tr = go.transform;
            if (!ReferenceEquals(tr.m_Parent, null)) tr.m_Parent.m_Children.Remove(tr);
            tr.m_Parent = null;
            KillTree(go);
        }
        static void KillTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray()) KillComponent(c);
            foreach (var ch in go.transform.m_Children.ToArray()) KillTree(ch.gameObject);
            go.m_Destroyed = true;
            s_Killed++;
        }
        static void KillComponent(Component c)
        {
            var b = c as MonoBehaviour;
            if (b != null)
            {
                if (b.m_Live) { b.m_Live = false; Call(b, "OnDisable"); }
                if (b.m_Awoken) Call(b, "OnDestroy");
                StopCoroutines(b, x => true);
                CancelInvoke(b, null);
            }
            c.m_Destroyed = true;
            s_Killed++;
        }
    }

    /// <summary>Frame time from the real clock.</summary>
    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_Last;
        internal static int m_FrameCount;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        const float maximumDeltaTime = 0.3333333f;
        public static int frameCount { get { return m_FrameCount; } }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

        internal static void Advance()
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            unscaledDeltaTime = (float)(now - s_Last);
            s_Last = now;
            deltaTime = Math.Min(unscaledDeltaTime, maximumDeltaTime) * timeScale;
            time += deltaTime;
        }
        internal static void ResetClock()
        {
            s_Clock.Restart(); s_Last = 0; m_FrameCount = 0;
            time = deltaTime = unscaledDeltaTime = 0f; timeScale = 1f;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_Method;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_Frame;
        internal float m_Until;
        internal bool m_Done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// <summary>A load takes effect at the start of the next frame: every object not kept with DontDestroyOnLoad
    /// is destroyed, then the host's SceneRootsFactory makes the new scene's roots.</summary>
    public static class SceneManager
    {
        static Scene s_Active = new Scene { name = "", buildIndex = -1 };
        static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();

        /// <summary>Scene names in build order (index to name and back); set by the host.</summary>
        public static List<string> SceneNames = new List<string>();
        /// <summary>Set by the host: makes the root objects of the named scene.</summary>
        public static Action<string> SceneRootsFactory;

        public static Scene GetActiveScene() { return s_Active; }
        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(SceneNames[sceneBuildIndex]); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        internal static void DoPendingLoads()
        {
            while (s_Pending.Count > 0)
            {
                var p = s_Pending[0];
                s_Pending.RemoveAt(0);
                foreach (var go in EngineLoop.SceneObjects().Where(g => ReferenceEquals(g.transform.m_Parent, null) && !g.m_Keep).ToArray())
                    EngineLoop.DestroyNow(go);
                s_Active = new Scene { name = p.Key, buildIndex = SceneNames.IndexOf(p.Key) };
                var f = SceneRootsFactory;
                if (f != null)
                {
                    try { f(p.Key); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                p.Value.isDone = true;
            }
        }

        internal static void ResetScenes()
        {
            s_Pending.Clear();
            s_Active = new Scene { name = "", buildIndex = -1 };
        }
    }
}
