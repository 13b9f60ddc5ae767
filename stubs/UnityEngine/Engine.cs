// Stand-in for the Unity engine's player loop: the scene's objects, messages by name, coroutines,
// Invoke, delayed Destroy, Instantiate's copies and scene loading. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool stopped, done, endOfFrame;
        internal int resumeFrame;
        internal float waitUntil;
        internal Coroutine waitFor;
    }

    internal class Invocation { internal MonoBehaviour owner; internal string method; internal float time; }

    /// <summary>The driver the host (and the tests) use: scenes, frames and a fresh world.</summary>
    public static class Engine
    {
        internal static bool assetMode;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static int building;
        static int pendingLevel = -1;

        public static bool QuitRequested { get; internal set; }

        public static void Reset() {
            foreach (GameObject g in objects.ToArray()) {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear(); pending.Clear();
            building = 0; pendingLevel = -1; assetMode = false; QuitRequested = false; Physics.Reset();
            Time.Reset(); Input.Reset(); PlayerPrefs.Clear();
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            Application.loadedLevel = 0; Application.loadedLevelName = string.Empty;
        }

        public static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && !g.isAsset).ToArray(); }

        /// <summary>Makes objects outside the scene: prefabs, used only through Instantiate.</summary>
        public static void Asset(Action make) {
            bool was = assetMode;
            assetMode = true;
            try { make(); } finally { assetMode = was; }
        }
        public static T Asset<T>(Func<T> make) { T made = default(T); Asset(() => { made = make(); }); return made; }

        /// <summary>Builds objects as a scene does: their fields are set before Awake runs.</summary>
        public static void Build(Action build) {
            building++;
            try { build(); } finally { EndBuild(); }
        }
        static void EndBuild() {
            if (--building > 0) return;
            MonoBehaviour[] list = pending.ToArray();
            pending.Clear();
            foreach (MonoBehaviour mb in list)
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Awaken(mb);
        }

        public static void RegisterScene(int index, string name, Action build) { scenes[index] = new KeyValuePair<string, Action>(name, build); }
        internal static void RequestLevel(int index) { pendingLevel = index; }

        public static void LoadScene(int index) {
            pendingLevel = -1;
            if (!scenes.ContainsKey(index)) { Debug.LogError("Level " + index + " couldn't be loaded because it is not added to the build settings."); return; }
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && !g.isAsset && g.transform.parent == null && !g.kept) DestroyNow(g);
            KeyValuePair<string, Action> scene = scenes[index];
            Application.loadedLevel = index;
            Application.loadedLevelName = scene.Key;
            Build(scene.Value);
            foreach (GameObject g in SceneObjects())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                    if (mb.awoken && mb.enabled && g.activeInHierarchy) Send(mb, "OnLevelWasLoaded", index, false);
        }

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static void Added(Component c) {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || c.gameObject.isAsset) return;
            if (building > 0) pending.Add(mb);
            else if (c.gameObject.activeInHierarchy) Awaken(mb);
        }

        static void Awaken(MonoBehaviour mb) {
            if (!mb.awoken) {
                mb.awoken = true;
                Send(mb, "Awake", null, false);
            }
            if (mb.enabled && !mb.onEnableSent && !mb.destroyed && mb.gameObject.activeInHierarchy) {
                mb.onEnableSent = true;
                Send(mb, "OnEnable", null, false);
            }
        }

        static void Disable(MonoBehaviour mb) {
            if (!mb.onEnableSent) return;
            mb.onEnableSent = false;
            Send(mb, "OnDisable", null, false);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive) {
            bool now = go.activeInHierarchy;
            if (now == wasActive || go.isAsset || building > 0) return;
            Walk(go, now, true);
        }
        static void Walk(GameObject go, bool now, bool top) {
            if (!top && !go.activeSelf) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) {
                if (now) Awaken(mb);
                else { Disable(mb); StopCoroutines(mb, c => true); }
            }
            foreach (Transform t in go.transform.children.ToArray()) Walk(t.gameObject, now, false);
        }

        internal static void EnabledChanged(Behaviour b) {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || b.gameObject.isAsset || building > 0 || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Awaken(mb); else Disable(mb);
        }

        // Messages, found by name on the component's class, as the engine finds them.
        static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        static MethodInfo[] Methods(Type t, string name) {
            string key = t.FullName + ":" + name;
            MethodInfo[] found;
            if (!methodCache.TryGetValue(key, out found)) {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                    list.AddRange(k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
                methodCache[key] = found = list.ToArray();
            }
            return found;
        }

        /// <summary>Calls the method of that name; false where the component has none.</summary>
        internal static bool Send(Component c, string name, object value, bool anyArgument) {
            MethodInfo[] ms = Methods(c.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == (value == null ? 0 : 1)) ?? ms[0];
            object result = Invoke(c, m, value);
            MonoBehaviour mb = c as MonoBehaviour;
            if (result is IEnumerator && mb != null) StartCoroutine(mb, (IEnumerator)result);
            return true;
        }

        internal static object Call(Component c, string name, object value) {
            MethodInfo[] ms = Methods(c.GetType(), name);
            if (ms.Length == 0) { Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
            return Invoke(c, ms[0], value);
        }

        static object Invoke(Component c, MethodInfo m, object value) {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[0];
            if (ps.Length == 1) {
                Type pt = ps[0].ParameterType;
                if (value != null && !pt.IsInstanceOfType(value) && value is IConvertible) value = Convert.ChangeType(value, pt.IsEnum ? typeof(int) : pt);
                if (value == null && pt.IsValueType) value = Activator.CreateInstance(pt);
                args = new object[] { value };
            }
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        // Coroutines: run to the first yield at once, then resumed by the frame.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            Coroutine co = new Coroutine { routine = routine, owner = owner };
            if (!owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co) {
            if (co.stopped || co.owner.destroyed) { co.done = true; return; }
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { co.done = true; return; }
            object y = co.routine.Current;
            co.resumeFrame = Time.frameCount + 1;
            co.waitUntil = 0f;
            co.waitFor = null;
            if (y is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is WaitForEndOfFrame) { co.endOfFrame = true; co.resumeFrame = Time.frameCount; }
            else if (y is Coroutine) co.waitFor = (Coroutine)y;
            else if (y is IEnumerator) co.waitFor = StartCoroutine(co.owner, (IEnumerator)y);
        }

        static void PumpCoroutines(bool endOfFrame) {
            foreach (Coroutine co in coroutines.ToArray()) {
                if (co.done || co.stopped || co.owner.destroyed) { co.done = true; coroutines.Remove(co); continue; }
                if (co.endOfFrame != endOfFrame || Time.frameCount < co.resumeFrame) continue;
                if (co.waitFor != null && !co.waitFor.done && !co.waitFor.stopped) continue;
                if (Time.time + 0.0001f < co.waitUntil) continue;
                co.endOfFrame = false;
                Step(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) {
            foreach (Coroutine co in coroutines) if (co.owner == owner && which(co)) co.stopped = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time) {
            invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time });
        }

        // Destroying: after the frame, or after its delay.
        internal static void ScheduleDestroy(Object obj, float t) {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj) {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null) {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null) {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            } else obj.destroyed = true;
        }
        static void DestroyComponent(Component c) {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !c.gameObject.isAsset) {
                if (c.gameObject.activeInHierarchy && mb.enabled) Disable(mb);
                if (mb.awoken) Send(mb, "OnDestroy", null, false);
                StopCoroutines(mb, x => true);
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
        }

        static List<MonoBehaviour> Running() {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && !g.isAsset && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.awoken && mb.enabled) list.Add(mb);
                    }
            return list;
        }
        static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame(float deltaTime) {
            Time.Advance(deltaTime);
            foreach (MonoBehaviour mb in Running())
                if (!mb.started && Alive(mb)) { mb.started = true; Send(mb, "Start", null, false); }
            // FixedUpdate and Physics.Step run exactly once per Frame call in this stub, whereas
            // Unity runs its fixed step zero or more times per rendered frame at a fixed timestep,
            // so physics here advances once per host frame whatever deltaTime is.
            foreach (MonoBehaviour mb in Running()) if (mb.started && Alive(mb)) Send(mb, "FixedUpdate", null, false);
            Physics.Step();
            foreach (MonoBehaviour mb in Running()) if (mb.started && Alive(mb)) Send(mb, "Update", null, false);
            PumpCoroutines(false);
            foreach (GameObject g in SceneObjects())
                if (g.activeInHierarchy) foreach (Animator a in g.components.OfType<Animator>().ToArray()) if (a.enabled) a.Tick(Time.deltaTime);
            foreach (MonoBehaviour mb in Running()) if (mb.started && Alive(mb)) Send(mb, "LateUpdate", null, false);
            foreach (Invocation inv in invokes.ToArray()) {
                if (Time.time + 0.0001f < inv.time || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (!inv.owner.destroyed && inv.owner.gameObject.activeInHierarchy) Send(inv.owner, inv.method, null, false);
            }
            PumpCoroutines(true);
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
                if (Time.time + 0.0001f >= d.Value) { destroys.Remove(d); DestroyNow(d.Key); }
            Input.EndFrame();
            if (pendingLevel >= 0) LoadScene(pendingLevel);
        }

        // Instantiate: a deep copy of the object tree and its components' serialized fields.
        internal static Object Copy(Object original, Vector3? position, Quaternion? rotation) {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            building++;
            try {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            } finally { EndBuild(); }
            return original is GameObject ? (Object)copy : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = source.tag; go.layer = source.layer; go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyFrom(source.transform);
            CopyFields(source.transform, go.transform, map);
            foreach (Component c in source.components) {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.Attach(go);
                go.components.Add(n);
                map[c] = n;
                Added(n);
            }
            foreach (Transform child in source.transform.children) {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType) {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engineType && (f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                }
            }
            Behaviour b = from as Behaviour;
            if (b != null) ((Behaviour)to).enabled = b.enabled;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth) {
            if (v == null || v is string || v.GetType().IsValueType && !v.GetType().IsGenericType) return v;
            Object o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array a = v as Array;
            if (a != null) {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            Type t = v.GetType();
            if (v is IList && t.IsGenericType) {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(CopyValue(e, map, depth + 1));
                return n;
            }
            // Dictionary fields are deep-copied into the clone in this stub, whereas Unity's
            // serializer does not serialize dictionaries, so in Unity a cloned component's
            // dictionary field keeps the value its own field initializer gives.
            if (v is IDictionary) {
                IDictionary n = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)v) n[e.Key] = CopyValue(e.Value, map, depth + 1);
                return n;
            }
            if (t.IsSerializable && depth < 8 && t.GetConstructor(Type.EmptyTypes) != null) {
                object n = Activator.CreateInstance(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }
    }
}
