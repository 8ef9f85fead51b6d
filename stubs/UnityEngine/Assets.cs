// Stand-in for the Unity engine (no engine; nothing is drawn): Instantiate's copying, Resources (text files
// shipped with the client; anything else a blank placeholder), WWW over real HTTP, asset bundles and Caching.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Copies objects like Unity's Instantiate and fills missing serialized references with blanks.</summary>
    internal static class Cloner
    {
        static readonly Assembly Engine = typeof(Object).Assembly;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (Object.IsDead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcGo == null)
            {
                var copy = (Object)MemberwiseCloneMethod.Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(srcGo, map, false);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, true, 0);
            root.name = srcGo.name + "(Clone)";
            var tr = root.transform;
            if (parent != null)
            {
                tr.m_Parent = parent;
                parent.m_Children.Add(tr);
                if (worldStays) { tr.position = srcGo.transform.position; tr.rotation = srcGo.transform.rotation; }
            }
            else { tr.m_LocalPosition = srcGo.transform.position; tr.m_LocalRotation = srcGo.transform.rotation; }
            if (pos.HasValue) tr.position = pos.Value;
            if (rot.HasValue) tr.rotation = rot.Value;
            FillBlanks(root);
            EnterScene(root);
            EngineLoop.Reconcile(root);
            return original is GameObject ? root : map[original];
        }

        static void EnterScene(GameObject go)
        {
            go.m_InScene = true;
            EngineLoop.Register(go);
            foreach (var ch in go.transform.m_Children) EnterScene(ch.gameObject);
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, bool inScene)
        {
            var dst = new GameObject(src.name, inScene, src.transform.GetType())
            { m_ActiveSelf = src.m_ActiveSelf, tag = src.tag, layer = src.layer, m_Blank = src.m_Blank, m_Placeholder = src.m_Placeholder };
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (var c in src.m_Components.Skip(1))
            {
                if (c.m_Destroyed) continue;
                var nc = (Component)NewInstance(c.GetType());
                nc.m_GameObject = dst;
                if (c is Behaviour) ((Behaviour)nc).m_Enabled = ((Behaviour)c).m_Enabled;
                dst.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (var ch in src.transform.m_Children)
            {
                var cd = CopyTree(ch.gameObject, map, inScene);
                cd.transform.m_Parent = dst.transform;
                dst.transform.m_Children.Add(cd.transform);
            }
            return dst;
        }

        /// <summary>By its parameterless constructor, else its first constructor given default values (as the engine
        /// makes a component whatever its constructors), else uninitialised.</summary>
        internal static object NewInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException)
            {
                var ctor = t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault();
                if (ctor == null) return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                return ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
            }
        }

        /// <summary>Copies the fields Unity would serialize: for engine types every field not marked [NonSerialized];
        /// for the game's types public fields and [SerializeField] ones of serializable types.</summary>
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool component, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == Engine;
                foreach (var f in t.GetFields(Fields))
                {
                    if (!IsSerialized(f, engine)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        static bool IsSerialized(FieldInfo f, bool engine)
        {
            if (f.IsNotSerialized || f.IsStatic || f.IsLiteral) return false;
            if (engine) return true;
            if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.Assembly == Engine) return t.IsValueType || typeof(Events.UnityEventBase).IsAssignableFrom(t);
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface
                && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericTypeDefinition;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            var o = v as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (v is Events.UnityEventBase) return NewInstance(v.GetType());
            var a = v as Array;
            if (a != null)
            {
                if (a.Rank != 1) return a;
                var c = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return c;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) n.Add(CopyValue(x, map, depth));
                return n;
            }
            if ((t.IsClass && t != typeof(string) || IsStruct(t)) && depth < 10 && t.Assembly != Engine && IsSerializableType(t))
            {
                var copy = MemberwiseCloneMethod.Invoke(v, null);
                CopyFields(v, copy, map, false, depth + 1);
                return copy;
            }
            return v;
        }

        /// <summary>Gives the game's components under root what Unity's loading would: empty strings, arrays and
        /// lists for missing ones, and for each missing reference to a component or GameObject a blank child object
        /// named after the field carrying that component; the blanks are filled in turn, three levels deep, before they wake.</summary>
        internal static void FillBlanks(GameObject root)
        {
            foreach (var go in Tree(root).ToArray())
            {
                if (go.m_Blank && go != root) continue;
                // Past three levels no game parts: texts, serializable values, enum-keyed tables, prefab templates and
                // bare objects (see Blank), also in lists of transforms (a prefab's positions); other lists stay empty.
                bool last = s_Last;
                s_Last = go.m_BlankDepth >= 3;
                try
                {
                    foreach (var c in go.m_Components.ToArray())
                        if (!(c is Transform)) FillFields(c, go, 0);
                }
                finally { s_Last = last; }
            }
        }

        [ThreadStatic] static bool s_Last;

        /// <summary>Fills the missing serialized fields of a component, or of a serializable class or struct in one
        /// (nesting: how many such classes deep; their own fields are filled three deep).</summary>
        internal static void FillFields(object o, GameObject go, int nesting)
        {
            for (var t = o.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                if (t.Assembly == Engine) continue;
                foreach (var f in t.GetFields(Fields))
                {
                    // An empty array or list is missing too: the class's initial one, which a prefab's data replaces.
                    var old = f.GetValue(o);
                    if (!IsSerialized(f, false)) continue;
                    if (IsStruct(f.FieldType) && nesting < 3) { FillFields(old, go, nesting + 1); f.SetValue(o, old); continue; }
                    if (old != null && !(old is ICollection && ((ICollection)old).Count == 0)) continue;
                    var v = Blank(f.FieldType, f.Name, go, nesting);
                    if (v != null) f.SetValue(o, v);
                }
            }
        }

        static bool IsStruct(Type t)
        {
            return t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.Assembly != Engine && IsSerializableType(t);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var ch in go.transform.m_Children.ToArray())
                foreach (var g in Tree(ch.gameObject)) yield return g;
        }

        /// <summary>An array or list of engine objects or values or of serializable classes gets three elements, each what a single field of
        /// that type gets (asset kinds stay null); none when no blank of a component type can be made. A field named as
        /// a prefab gets a blank prefab (outside the scene); a serializable class has its own fields filled, three deep.</summary>
        static object Blank(Type ft, string name, GameObject owner, int nesting)
        {
            if (ft == typeof(string)) return "";
            bool list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
            if (ft.IsArray || list)
            {
                var et = list ? ft.GetGenericArguments()[0] : ft.GetElementType();
                bool filled = typeof(Object).IsAssignableFrom(et) || et.IsClass && et != typeof(string) && IsSerializableType(et)
                    || et.IsValueType && et.Assembly == Engine;
                // A table keyed by an enum (its entries name an enum value, their one enum field) holds one entry per value, the rest blank.
                var enums = typeof(Object).IsAssignableFrom(et) || et.IsPrimitive || et.IsEnum || et == typeof(string) || !IsSerializableType(et) ? new FieldInfo[0]
                    : et.GetFields(Fields).Where(f => f.FieldType.IsEnum && IsSerialized(f, false)).ToArray();
                var key = enums.Length == 1 ? enums[0] : null;
                var keys = key != null ? Enum.GetValues(key.FieldType) : null;
                var a = Array.CreateInstance(et, keys != null ? keys.Length : filled && (!s_Last || typeof(Transform).IsAssignableFrom(et)) ? 3 : 0);
                for (int i = 0; i < a.Length; i++)
                {
                    var v = keys != null ? NewInstance(et) : Blank(et, name + "[" + i + "]", owner, nesting);
                    if (keys != null) { key.SetValue(v, keys.GetValue(i)); FillFields(v, owner, nesting + 1); }
                    if (v == null && (et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et))) { a = Array.CreateInstance(et, 0); break; }
                    a.SetValue(v, i);
                }
                return list ? Activator.CreateInstance(ft, a) : a;
            }
            if (typeof(Component).IsAssignableFrom(ft) && (ft = Concrete(ft)) == null) return null;
            if (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !ft.IsInterface && !ft.ContainsGenericParameters))
            {
                if (name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0)
                    return Resources.Placeholder(owner.name + "/" + name, ft == typeof(GameObject) ? name : ft.Name, ft);
                if (s_Last && ft != typeof(GameObject) && ft.Assembly != Engine && ft.Assembly.GetName().Name != "Plugins") return null;
                if (s_Last)
                {
                    // Past three levels an object or engine/library part gets a bare blank: one object, its references left missing.
                    var bare = BlankChild(owner, name).gameObject;
                    return ft == typeof(GameObject) ? bare : (object)bare.AddComponent(ft);
                }
                // Two plain container objects above it, as a prefab's parts sit in layout groups: code that hides a
                // part's container (x.transform.parent, .parent.parent) hides that part alone.
                var holder = owner.transform;
                for (int i = 0; i < 3; i++)
                {
                    var level = new GameObject(i < 2 ? "(" + name + ")" : name, owner.m_InScene, owner.transform is RectTransform ? typeof(RectTransform) : typeof(Transform)) { m_Blank = true, m_BlankDepth = owner.m_BlankDepth + 1, m_ActiveSelf = i < 2 };
                    level.transform.m_Parent = holder;
                    holder.m_Children.Add(level.transform);
                    holder = level.transform;
                }
                var child = holder.gameObject;
                Component component = null;
                try { if (ft != typeof(GameObject)) component = child.AddComponent(ft); Dress(child); FillBlanks(child); }
                catch (Exception e) { Debug.LogException(e); }
                child.SetActive(true);
                return ft == typeof(GameObject) ? (object)child : component;
            }
            if (!typeof(Object).IsAssignableFrom(ft) && ft.IsClass && ft.GetConstructor(Type.EmptyTypes) != null && IsSerializableType(ft))
            {
                var o = Activator.CreateInstance(ft);
                if (nesting < 3) FillFields(o, owner, nesting + 1);
                return o;
            }
            return null;
        }

        static readonly Dictionary<Type, Type> s_Concrete = new Dictionary<Type, Type>();

        /// <summary>For an abstract component type, the kind a prefab holds: its subclass named without "Base"
        /// (tk2dBaseSprite: tk2dSprite), else its one concrete subclass.</summary>
        static Type Concrete(Type t)
        {
            if (!t.IsAbstract) return t;
            Type c;
            if (s_Concrete.TryGetValue(t, out c)) return c;
            var subs = t.Assembly.GetTypes().Where(x => t.IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters).ToArray();
            return s_Concrete[t] = subs.FirstOrDefault(x => x.Name == t.Name.Replace("Base", "")) ?? (subs.Length == 1 ? subs[0] : null);
        }

        static readonly Dictionary<Type, Type> s_Parts = new Dictionary<Type, Type>();

        /// <summary>The part a blank lacks and the prefab would hold: for an interface the one game class implementing
        /// it, for a game or plugin behaviour itself — not a ContextView or a singleton (one a game); its missing
        /// references get blanks.</summary>
        internal static Component AddMissingPart(GameObject go, Type type)
        {
            Type part;
            if (!s_Parts.TryGetValue(type, out part))
            {
                var found = type.IsInterface ? GameTypes().Where(x => type.IsAssignableFrom(x)).ToArray() : new[] { type };
                part = s_Parts[type] = found.Length == 1 && typeof(MonoBehaviour).IsAssignableFrom(found[0]) && !found[0].IsAbstract
                    && (found[0].Assembly.GetName().Name == "Minonix" || found[0].Assembly.GetName().Name == "Plugins")
                    && found[0].Name != "ContextView" && !IsSingleton(found[0]) ? found[0] : null;
            }
            if (part == null || go.m_Destroyed) return null;
            return go.AddComponent(part, true);
        }

        static bool IsSingleton(Type t)
        {
            for (; t != null; t = t.BaseType) if (t.IsGenericType && t.Name == "MonoSingleton`1") return true;
            return false;
        }

        static Type[] s_GameTypes;
        static IEnumerable<Type> GameTypes()
        {
            return s_GameTypes ?? (s_GameTypes = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name == "Minonix")
                .SelectMany(a => a.GetTypes()).Where(x => x.IsClass && !x.IsAbstract && !x.ContainsGenericParameters).ToArray());
        }

        internal static Transform BlankChild(GameObject owner, string name)
        {
            var child = new GameObject(name, owner.m_InScene, owner.transform is RectTransform ? typeof(RectTransform) : typeof(Transform)) { m_Blank = true, m_BlankDepth = owner.m_BlankDepth + 1 };
            child.transform.m_Parent = owner.transform;
            owner.transform.m_Children.Add(child.transform);
            Dress(child);
            return child.transform;
        }

        /// <summary>A placeholder object carries what a drawn, touchable object has: a box collider and a mesh renderer;
        /// a UI button its label, the child Text a default UI button has.</summary>
        internal static void Dress(GameObject go)
        {
            if (go.GetComponent(typeof(Collider)) == null) go.AddComponent(typeof(BoxCollider));
            if (go.GetComponent(typeof(Renderer)) == null) go.AddComponent(typeof(MeshRenderer));
            if (go.Part(typeof(UI.Button)) != null && go.GetComponentInChildren<UI.Text>(true) == null)
                BlankChild(go, "Text").gameObject.AddComponent(typeof(UI.Text));
        }

        /// <summary>Gives a blank prefab its registered parts: a child object per component, named after its type; a
        /// part's missing reference to another part's type is set to that part, then the rest gets blanks.</summary>
        internal static void AddParts(GameObject go, Type[] parts)
        {
            var made = new List<Component>();
            foreach (var p in parts)
            {
                var ch = new GameObject(p.Name, go.m_InScene);
                ch.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(ch.transform);
                made.Add(ch.AddComponent(p));
                Dress(ch);
            }
            foreach (var c in made)
                for (var t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                {
                    if (t.Assembly == Engine) continue;
                    foreach (var f in t.GetFields(Fields))
                    {
                        if (!IsSerialized(f, false) || f.GetValue(c) != null) continue;
                        var part = made.FirstOrDefault(x => x != c && f.FieldType.IsInstanceOfType(x));
                        if (part != null) f.SetValue(c, part);
                    }
                }
            FillBlanks(go);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static string s_Root;

        /// <summary>The folder of files shipped with the client (003_Minonix/Resources). Default: Resources next to
        /// the program, else the first 003_Minonix/Resources found above it.</summary>
        public static string Root
        {
            get
            {
                if (s_Root != null) return s_Root;
                string local = Path.Combine(AppContext.BaseDirectory, "Resources");
                if (Directory.Exists(local)) return s_Root = local;
                for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "003_Minonix", "Resources");
                    if (Directory.Exists(p)) return s_Root = p;
                }
                return s_Root = local;
            }
            set { s_Root = value; }
        }

        internal static void ClearCache() { s_Cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>A text asset reads the shipped file, a shipped .mixer file is a blank audio mixer; anything else is a blank placeholder named after the path.</summary>
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            Object o;
            if (s_Cache.TryGetValue(key, out o) && !Object.IsDead(o)) return o;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string file = FindFile(path);
                if (file != null && file.EndsWith(".mixer")) o = new UnityEngine.Audio.AudioMixer { name = last };
                else if (file != null) o = new TextAsset(File.ReadAllBytes(file)) { name = last };
                else if (type == typeof(TextAsset)) return null;
            }
            if (o == null) o = Placeholder(path, last, type);
            if (o != null) s_Cache[key] = o;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (typeof(T) != typeof(TextAsset) && typeof(T) != typeof(Object) || !Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta"))
                .Select(f => Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(f), typeof(T))).OfType<T>().ToArray();
        }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        static string FindFile(string path)
        {
            string full = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault(f => !f.EndsWith(".meta"));
        }

        /// <summary>Set by the host (the prefabs' content, which the tree lacks): the components a blank prefab carries,
        /// by its path without extension or by its name; see Cloner.AddParts.</summary>
        public static readonly Dictionary<string, Type[]> PrefabComponents = new Dictionary<string, Type[]>();

        /// <summary>A blank asset: a prefab template (outside the scene) carrying the component asked for — its
        /// registered part of that type, else a class named like the asset (see NamedSubclass) when the asked type is
        /// abstract or has such a subclass; asked as a GameObject, it carries the behaviour named like it — or a plain
        /// asset object.</summary>
        internal static Object Placeholder(string path, string last, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Object t;
                GameObject go;
                if (s_Cache.TryGetValue(path + "|" + typeof(GameObject).FullName, out t) && !Object.IsDead(t)) go = (GameObject)t;
                else
                {
                    go = new GameObject(last, false) { m_Placeholder = true };
                    Cloner.Dress(go);
                    s_Cache[path + "|" + typeof(GameObject).FullName] = go;
                    Type[] parts;
                    if (PrefabComponents.TryGetValue(Path.ChangeExtension(path, null), out parts) || PrefabComponents.TryGetValue(last, out parts))
                        Cloner.AddParts(go, parts);
                    else if (!typeof(Component).IsAssignableFrom(type))
                    {
                        var named = NamedSubclass(typeof(MonoBehaviour), last);
                        if (named != null) { go.AddComponent(named); Cloner.FillBlanks(go); }
                    }
                }
                if (!typeof(Component).IsAssignableFrom(type)) return go;
                var c = go.Part(type) ?? go.transform.m_Children.Where(x => !x.gameObject.m_Blank)
                    .Select(x => x.gameObject.Part(type)).FirstOrDefault(x => x != null);
                if (c == null)
                {
                    var concrete = NamedSubclass(type, last) ?? (type.IsAbstract || type.IsInterface ? null : type);
                    if (concrete == null) return null;
                    c = go.AddComponent(concrete);
                    Cloner.Dress(go);
                    Cloner.FillBlanks(go);
                }
                return c;
            }
            if (type.IsAbstract) return null;
            var o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Cloner.NewInstance(type);
            o.name = last;
            return o;
        }

        /// <summary>The subclass named like the asset: "Name", else "NameView", else for "NamePopup" "NameView".</summary>
        static Type NamedSubclass(Type type, string name)
        {
            var names = new List<string> { name, name + "View" };
            if (name.EndsWith("Popup")) names.Add(name.Substring(0, name.Length - 5) + "View");
            var types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
            }).Where(x => type.IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters).ToArray();
            return names.Select(n => types.FirstOrDefault(x => x.Name == n)).FirstOrDefault(t => t != null);
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public byte[] bytes { get { return m_Bytes; } }
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    /// <summary>A real HTTP GET, run in the background; a coroutine yielding it waits until it is done.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    using (var r = await s_Client.GetAsync(url))
                    {
                        m_Bytes = await r.Content.ReadAsByteArrayAsync();
                        if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e) { m_Error = e.GetBaseException().Message; }
                m_Done = true;
            });
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : 0f; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(m_Bytes); return t; } }
        /// <summary>The downloaded bundle: a placeholder holding no assets.</summary>
        public AssetBundle assetBundle { get { return m_Done && m_Error == null ? new AssetBundle { name = url.Substring(url.LastIndexOf('/') + 1) } : null; } }
        public override bool keepWaiting { get { return !m_Done; } }
        public void Dispose() { }

        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }

    /// <summary>Bundles hold no assets here: nothing of the art is shipped; an asset asked for is a blank placeholder
    /// (a text file shipped with the client is read).</summary>
    public class AssetBundle : Object
    {
        public string[] GetAllAssetNames() { return new string[0]; }
        /// <summary>Every name: the art isn't shipped, so each asset asked for is answered with its blank placeholder.</summary>
        public bool Contains(string name) { return true; }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { isDone = true, asset = LoadAsset(name, type) }; }
        /// <summary>A text asset shipped with the client is read as Resources.Load reads it.</summary>
        Object LoadAsset(string name, Type type)
        {
            return (type == typeof(TextAsset) ? Resources.Load(Path.ChangeExtension(name, null), type) : null) ?? Resources.Placeholder(name, Path.GetFileNameWithoutExtension(name), type);
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
        public static bool CleanCache() { return true; }
    }

    public struct Hash128
    {
        readonly string m_Hex;
        Hash128(string hex) { m_Hex = hex; }
        public static Hash128 Parse(string hashString) { return new Hash128((hashString ?? "").ToLowerInvariant()); }
        public bool isValid { get { return !string.IsNullOrEmpty(m_Hex) && m_Hex.Any(c => c != '0'); } }
        public override string ToString() { return m_Hex ?? "00000000000000000000000000000000"; }
    }
}
