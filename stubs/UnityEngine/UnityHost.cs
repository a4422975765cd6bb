// Stand-in for the Unity engine: the host's frame loop, object registry, messages, coroutines, cloning and key state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class UnityHost
    {
        public static float FrameTime = 1f / 60f;
        public static event Action BeforeFrame;
        public static event Action AfterFrame;
        public static event Action<float, float> TweenUpdate;
        public static event Action OnReset;
        public static Action PendingSceneLoad;
        public static bool InFrame { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static List<string> tapNext = new List<string>(), tapNow = new List<string>();
        internal const int DontSave = 52;
        static int deferAwake;
        static bool inEndOfFrame;
        static double fixedAccum;

        public static void Step()
        {
            InFrame = true;
            tapNow = tapNext;
            tapNext = new List<string>();
            Time.unscaledDeltaTime_ = FrameTime;
            // Every frame lasts exactly FrameTime, so smoothDeltaTime equals deltaTime; Unity
            // measures real frame times and smooths them.
            Time.deltaTime_ = Time.smoothDeltaTime_ = FrameTime * Time.timeScale;
            Time.unscaledTime_ += FrameTime;
            Time.time_ += Time.deltaTime_;
            Time.frameCount++;
            BeforeFrame?.Invoke();
            StartPass();
            fixedAccum = Math.Min(fixedAccum + Time.deltaTime_, 1.0 / 3.0);
            while (fixedAccum >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.fixedTime_ += Time.fixedDeltaTime;
                Time.inFixed = true;
                try { Broadcast("FixedUpdate"); Physics2D.Step(Time.fixedDeltaTime); } finally { Time.inFixed = false; }
            }
            StartPass();
            Broadcast("Update");
            ResumeCoroutines();
            Animator.UpdateAll(Time.deltaTime_);
            TweenUpdate?.Invoke(Time.deltaTime_, Time.unscaledDeltaTime_);
            Broadcast("LateUpdate");
            inEndOfFrame = true;
            ResumeCoroutines();
            inEndOfFrame = false;
            // Queued destroys happen only after the end-of-frame coroutines have run, so those
            // still find this frame's doomed objects alive; Unity destroys them before rendering,
            // ahead of WaitForEndOfFrame.
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            Action load = PendingSceneLoad;
            PendingSceneLoad = null;
            if (load != null) RunAsSceneLoad(load);
            AfterFrame?.Invoke();
            foreach (string k in tapNow) held.Remove(k);
            tapNow.Clear();
            InFrame = false;
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (g.transform.parentT == null) DestroyNow(g);
            foreach (GameObject g in objects.ToArray()) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); toDestroy.Clear(); pendingAwake.Clear();
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
            PendingSceneLoad = null;
            deferAwake = 0; fixedAccum = 0; InFrame = false; inEndOfFrame = false;
            held.Clear(); tapNext.Clear(); tapNow.Clear();
            Time.Reset();
            OnReset?.Invoke();
        }

        public static void RunAsSceneLoad(Action setup)
        {
            deferAwake++;
            try { setup(); }
            finally
            {
                if (--deferAwake == 0)
                {
                    MonoBehaviour[] list = pendingAwake.ToArray();
                    pendingAwake.Clear();
                    foreach (MonoBehaviour mb in list) if (!mb.destroyed && mb.go.activeInHierarchy) Awake(mb);
                }
            }
        }

        public static void DestroyAllExceptDontDestroyOnLoad()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null && !g.dontDestroy && ((int)g.hideFlags & DontSave) == 0) DestroyNow(g);
        }

        public static void PressKey(string key) { held.Add(key); }
        public static void ReleaseKey(string key) { held.Remove(key); }
        public static void TapKey(string key) { held.Add(key); tapNext.Add(key); }
        public static bool IsKeyHeld(string key) { return held.Contains(key); }
        public static bool AnyKeyHeld { get { return held.Count > 0; } }

        // lifecycle and messages

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue(type, out Dictionary<string, MethodInfo> byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
            if (byName.TryGetValue(name, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0)) found = m;
            return byName[name] = found;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            try
            {
                object r = m.Invoke(mb, null);
                if (r is IEnumerator e && name == "Start") mb.StartCoroutine(e);
            }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        internal static bool Message(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { value }); }
            catch (Exception ex) { Debug.LogException(ex); }
            return true;
        }

        internal static void Awake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken || mb.destroyed) return;
            if (deferAwake > 0) { if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb); return; }
            mb.awoken = true;
            Call(mb, "Awake");
        }

        /// <summary>
        /// Activation runs Awake once and deactivation stops coroutines, but no OnEnable or
        /// OnDisable message is sent, where Unity sends both.
        /// </summary>
        internal static void HierarchyChanged(GameObject g)
        {
            bool active = g.activeInHierarchy;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour mb) { if (active) Awake(mb); else StopCoroutines(mb); }
                else if (c is Animator a) a.ActiveChanged(active);
            foreach (Transform t in g.transform.children.ToArray()) HierarchyChanged(t.gameObject);
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled_ && mb.go.activeInHierarchy; }

        static void StartPass()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && !mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && Live(mb)) Call(mb, message);
        }

        /// <summary>
        /// Behaviours torn down here get no OnDisable or OnDestroy message, where Unity sends them.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in g.components) Detach(c);
                g.components.Clear();
                g.destroyed = true;
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c.go != null) c.go.components.Remove(c);
                Detach(c);
            }
            else o.destroyed = true;
        }

        static void Detach(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { StopCoroutines(mb); behaviours.Remove(mb); pendingAwake.Remove(mb); }
        }

        // coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)mb) c.done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                bool more;
                try { more = co.routine.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); more = false; }
                if (co.done) return;
                if (!more)
                {
                    co.done = true;
                    Coroutine w = co.waiter;
                    if (w != null && !w.done && w.waitFor == co) Advance(w);
                    return;
                }
                object y = co.routine.Current;
                co.waitFrame = Time.frameCount;
                if (y is IEnumerator e && !(y is CustomYieldInstruction)) y = StartCoroutine(co.owner, e);
                co.waitFor = y;
                if (y is WaitForSeconds ws) co.waitUntil = Time.time + ws.seconds;
                else if (y is WaitForEndOfFrame && !inEndOfFrame) co.waitFrame--;
                else if (y is Coroutine inner)
                {
                    if (!inner.done) { inner.waiter = co; return; }
                    continue;
                }
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            object y = co.waitFor;
            if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; return false; }
            if (y is WaitForEndOfFrame) return inEndOfFrame && Time.frameCount > co.waitFrame;
            if (inEndOfFrame) return false;
            if (y is Coroutine c) return c.done;
            if (Time.frameCount <= co.waitFrame) return false;
            if (y is WaitForSeconds) return Time.time >= co.waitUntil;
            if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
            return true;
        }

        static void ResumeCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray()) if (!co.done && Ready(co)) Advance(co);
            coroutines.RemoveAll(c => c.done);
        }

        // Instantiate and the serializer's rules

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null)
            {
                Object o = original.ShallowClone();
                o.name = original.name + "(Clone)";
                return o;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject copy = CloneTree(root, map, sources);
            copy.name = root.name + "(Clone)";
            copy.transform.position = place ? position : root.transform.position;
            copy.transform.rotation = place ? rotation : root.transform.rotation;
            foreach (Component src in sources)
            {
                Component dst = (Component)map[src];
                if (src is Behaviour sb) ((Behaviour)dst).enabled_ = sb.enabled_;
                CopyFields(src, dst, map, 0);
            }
            if (copy.activeInHierarchy) HierarchyChanged(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject dst = new GameObject(src.name, src.transform.GetType());
            dst.tag = src.tag; dst.layer = src.layer; dst.activeSelf_ = src.activeSelf_; dst.hideFlags = src.hideFlags;
            dst.transform.CopyLocal(src.transform);
            if (src.transform is RectTransform rs) ((RectTransform)dst.transform).sizeDelta = rs.sizeDelta;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(n);
                map[c] = n;
                sources.Add(c);
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map, sources);
                cc.transform.parentT = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        static readonly Assembly stubs = typeof(Object).Assembly;

        static bool Stop(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = dst.GetType(); !Stop(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == stubs ? !f.IsInitOnly : IsSerialized(f))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object r) ? r : o;
            Type t = v.GetType();
            if (v is Array a && t.GetArrayRank() == 1)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(CopyValue(e, map, depth));
                return n;
            }
            if (!t.IsValueType && IsSerializableClass(t) && depth < 7)
            {
                object n = New(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }

        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
                && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);
        }

        static bool IsSerializableType(Type t, bool element = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return !element && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), true);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return !element && IsSerializableType(t.GetGenericArguments()[0], true);
            if (t.IsValueType) return t.Assembly == stubs || (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly);
            return IsSerializableClass(t);
        }

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);
        }

        internal static void InitSerialized(object obj, int depth)
        {
            for (Type t = obj.GetType(); !Stop(t) && t.Assembly != stubs; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(obj);
                    if (v == null)
                    {
                        if (ft == typeof(string)) v = "";
                        else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                        else if (ft.IsGenericType) v = Activator.CreateInstance(ft);
                        else if (IsSerializableClass(ft) && depth < 7) v = New(ft);
                        f.SetValue(obj, v);
                    }
                    if (v != null && IsSerializableClass(ft) && depth < 7) InitSerialized(v, depth + 1);
                }
        }
    }
}
