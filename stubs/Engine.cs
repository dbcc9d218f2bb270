// Stand-in of the Unity player loop, with the small host-facing part Unity has no API for:
// scene builders per build index, frames of a given real time, the input state, prefab assets
// and the errors logged. It calls the scripts' lifecycle methods by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static List<Action> later = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static long order;
        internal static int hold;
        internal static AsyncOperation loading;
        static int loadingIndex, loadingFrames;

        /// <summary>Errors logged so far: script exceptions and Debug.LogError.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested { get; set; }
        public static int ActiveScene { get; private set; } = -1;
        public static int Frame { get; private set; }

        class Invocation { public MonoBehaviour target; public string method; public double next; public float period; public bool cancelled; }

        public static void RegisterScene(int buildIndex, Action build) => builders[buildIndex] = build;

        /// <summary>Marks an object, with its children, as a prefab asset: not in the scene, no calls.</summary>
        public static GameObject MarkPrefab(GameObject prefab) { prefab.asset = true; Refresh(prefab); return prefab; }

        /// <summary>Every live object of the scene, in the order it was created.</summary>
        public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.IsAsset);

        /// <summary>Unloads the scene's objects and builds the scene of the index, as Unity loads a scene.</summary>
        public static void LoadScene(int buildIndex)
        {
            if (!builders.ContainsKey(buildIndex)) { LogError($"Scene with build index {buildIndex} couldn't be loaded: it is not in the build."); return; }
            FlushDestroy();
            foreach (GameObject g in objects.ToList()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
            Physics2D.contacts.Clear();
            ActiveScene = buildIndex;
            hold++;
            // The new scene is built at once, inside this call. Unity's SceneManager.LoadScene
            // only loads the scene on the next frame.
            try { builders[buildIndex](); } finally { hold--; }
            foreach (MonoBehaviour b in behaviours.ToList()) RefreshBehaviour(b);
        }

        // ---- input, as the host sets it --------------------------------------------------------
        public static void Press(KeyCode key) { if (Input.held.Add(key)) Input.down.Add(key); }
        public static void Release(KeyCode key) { if (Input.held.Remove(key)) Input.up.Add(key); }
        public static void SetMouse(Vector2 position) => Input.mouse = position;
        /// <summary>One frame of the scroll wheel.</summary>
        public static void Scroll(float delta) => Input.scroll = delta;
        public static void SetRightStick(Vector2 value) => Input.rightStick = value;
        /// <summary>Hands off: no key held, sticks centred.</summary>
        public static void ReleaseAll()
        {
            foreach (KeyCode key in Input.held.ToList()) Release(key);
            Input.leftStick = Input.rightStick = Vector2.zero;
        }

        // ---- the frame ---------------------------------------------------------------------------
        public static void RunFrame(float realDeltaTime)
        {
            List<Action> answers = later; later = new List<Action>();
            foreach (Action a in answers) Guard("network answer", a);

            float dt = Math.Min(realDeltaTime, 1f / 3f);
            Time.frameDelta = dt * Time.timeScale;
            Time.now += Time.frameDelta;

            RunStarts();
            int steps = 0;
            while (Time.fixedNow + Time.fixedDeltaTime <= Time.now && Time.fixedDeltaTime > 0)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                ForEachReady("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
                if (++steps >= 200) { Time.fixedNow = Time.now; break; }
            }
            RunStarts();
            ForEachReady("Update");
            RunInvokes();
            RunCoroutines();
            ForEachReady("LateUpdate");
            AudioSource.Advance(dt);
            FlushDestroy();
            Input.EndFrame();
            Frame++;
            if (loading != null) StepLoading();
        }

        static void StepLoading()
        {
            // An async load here always takes a fixed number of frames: progress goes 0.3, 0.6 and
            // 0.9 on the first three, and the fourth builds the scene and sets isDone. In Unity,
            // the number of frames depends on the loading work.
            if (++loadingFrames <= 3) { loading.progress = loadingFrames == 3 ? 0.9f : 0.3f * loadingFrames; return; }
            AsyncOperation op = loading;
            loading = null;
            LoadScene(loadingIndex);
            op.isDone = true;
        }

        internal static AsyncOperation BeginLoad(int index)
        {
            if (!builders.ContainsKey(index)) { LoadScene(index); return new AsyncOperation(); }
            loading = new AsyncOperation();
            loadingIndex = index;
            loadingFrames = 0;
            return loading;
        }

        /// <summary>Runs an action at the start of the next frame, as a network answer arrives.</summary>
        internal static void Later(Action action) => later.Add(action);

        static void RunStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.started && b.enabledSent && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        static void ForEachReady(string method)
        {
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started && b.enabledSent && !b.destroyed) Call(b, method);
            }
        }

        // ---- lifecycle -------------------------------------------------------------------------
        internal static void Created(GameObject g) => objects.Add(g);

        internal static void Added(Component c)
        {
            c.order = ++order;
            if (c is MonoBehaviour m) { behaviours.Add(m); RefreshBehaviour(m); }
        }

        /// <summary>Sends Awake, OnEnable and OnDisable to the object's scripts as its state asks.</summary>
        internal static void Refresh(GameObject g)
        {
            if (hold > 0) return;
            var list = new List<MonoBehaviour>();
            void Walk(GameObject o)
            {
                list.AddRange(o.components.OfType<MonoBehaviour>());
                foreach (Transform t in o.transform.children) Walk(t.gameObject);
            }
            Walk(g);
            foreach (MonoBehaviour b in list.OrderBy(b => b.order)) RefreshBehaviour(b);
        }

        internal static void RefreshBehaviour(MonoBehaviour b)
        {
            if (hold > 0 || b.destroyed) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
            bool wanted = b.gameObject.activeInHierarchy && b.enabled && !b.destroyed;
            if (wanted && !b.enabledSent) { b.enabledSent = true; Call(b, "OnEnable"); }
            else if (!wanted && b.enabledSent) { b.enabledSent = false; Call(b, "OnDisable"); }
            if (!b.gameObject.activeInHierarchy) StopCoroutines(b);
        }

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject g) MarkPending(g);
            toDestroy.Add(obj);
        }

        static void MarkPending(GameObject g)
        {
            g.pendingDestroy = true;
            foreach (Transform t in g.transform.children) MarkPending(t.gameObject);
        }

        static void FlushDestroy()
        {
            for (int i = 0; i < toDestroy.Count; i++)
            {
                if (toDestroy[i] is GameObject g) DestroyNow(g);
                else if (toDestroy[i] is Component c) DestroyNow(c);
            }
            toDestroy.Clear();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform t in g.transform.children.ToList()) DestroyNow(t.gameObject);
            foreach (Component c in g.components.ToList()) DestroyNow(c);
            g.destroyed = true;
            g.transform.parent?.children.Remove(g.transform);
        }

        static void DestroyNow(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour m)
            {
                if (m.enabledSent) { m.enabledSent = false; Call(m, "OnDisable"); }
                if (m.awoken) Call(m, "OnDestroy");
                StopCoroutines(m);
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        // ---- calls by name ---------------------------------------------------------------------
        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), name, args.Length);
            if (m == null) return;
            // The method's return value is dropped. A Start or other message written as an
            // IEnumerator therefore never runs its body here, while Unity starts such a method as
            // a coroutine.
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { LogException(b.GetType().Name + "." + name, e.InnerException); }
        }

        static void Guard(string where, Action action)
        {
            try { action(); } catch (Exception e) { LogException(where, e); }
        }

        internal static void LogException(string where, Exception e)
        {
            string frame = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim() ?? "";
            LogError($"{e.GetType().Name}: {e.Message} (in {where}) {frame}");
        }

        internal static void LogError(string message)
        {
            Errors.Add(message);
            Console.WriteLine("ERROR " + message);
        }

        // ---- Invoke ----------------------------------------------------------------------------
        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float period) =>
            invokes.Add(new Invocation { target = target, method = method, next = Time.now + delay, period = period });

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (Invocation i in invokes)
                if (i.target == target && (method == null || i.method == method)) i.cancelled = true;
        }

        static void RunInvokes()
        {
            int count = invokes.Count;
            for (int k = 0; k < count; k++)
            {
                Invocation i = invokes[k];
                while (!i.cancelled && !i.target.destroyed && i.next <= Time.now + 1e-9)
                {
                    Call(i.target, i.method);
                    if (i.period <= 0) i.cancelled = true;
                    else i.next += i.period;
                }
            }
            invokes.RemoveAll(i => i.cancelled || i.target.destroyed);
        }

        // ---- coroutines ------------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, owner = owner };
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) if (c.owner == owner) c.done = true;
        }

        static void Step(Coroutine c)
        {
            c.lastStep = Frame;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { c.done = true; LogException(c.owner.GetType().Name + " coroutine", e); return; }
            c.waitingOn = c.routine.Current;
            if (c.waitingOn is WaitForSeconds w) c.resumeAt = Time.now + w.seconds;
        }

        static void RunCoroutines()
        {
            int count = coroutines.Count;
            for (int k = 0; k < count; k++)
            {
                Coroutine c = coroutines[k];
                if (c.done || c.lastStep == Frame) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                bool ready;
                try
                {
                    ready = c.waitingOn switch
                    {
                        WaitForSeconds _ => Time.now >= c.resumeAt - 1e-9,
                        WaitWhile w => !w.predicate(),
                        Coroutine inner => inner.done,
                        AsyncOperation op => op.isDone,
                        _ => true,
                    };
                }
                catch (Exception e) { c.done = true; LogException(c.owner.GetType().Name + " coroutine", e); continue; }
                if (ready) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    /// <summary>What Unity's serializer does for a component: fields start non-null, clones copy them.</summary>
    static class Serialization
    {
        internal static IEnumerable<FieldInfo> SerializedFields(Type type, Type stopAt)
        {
            for (Type t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized) yield return f;
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string);

        internal static void InitFields(object target, int depth = 0)
        {
            // Nested serializable classes are filled only a few levels down here, far fewer than
            // the depth limit of ten that Unity's serializer allows.
            if (depth > 4 || (target is Component && !(target is MonoBehaviour))) return;
            foreach (FieldInfo f in SerializedFields(target.GetType(), typeof(MonoBehaviour)))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    value = Activator.CreateInstance(t);
                    InitFields(value, depth + 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        internal static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CloneValue(item, map));
                    return newList;
            }
            Type t = value.GetType();
            if (!IsSerializableClass(t)) return value;
            // Nested serializable objects are copied field by field here, including non-serialized
            // and private fields, and no constructor runs. Unity's Instantiate carries over only
            // the serialized fields of such objects.
            object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(clone, CloneValue(f.GetValue(value), map));
            return clone;
        }
    }

    /// <summary>Instantiate: clones a hierarchy with its components, pointing inner references at the clones.</summary>
    static class Cloner
    {
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.hold++;
            GameObject root;
            try
            {
                root = CloneTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                if (parent != null) root.transform.SetParent(parent, false);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
            }
            finally { Engine.hold--; }
            Engine.Refresh(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            bool rect = source.transform is RectTransform;
            var copy = rect ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform from = source.transform, to = copy.transform;
            to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
            if (rect) { var a = (RectTransform)from; var b = (RectTransform)to; b.anchoredPosition = a.anchoredPosition; b.pivot = a.pivot; }
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component clone = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType()) : c.ShallowCopy();
                clone.destroyed = false;
                if (c is MonoBehaviour mb) { var m = (MonoBehaviour)clone; m.awoken = m.enabledSent = m.started = false; m.enabled = mb.enabled; }
                copy.Attach(clone);
                map[c] = clone;
                Engine.Added(clone);
            }
            foreach (Transform child in from.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                Vector3 p = childCopy.transform.localPosition; Quaternion r = childCopy.transform.localRotation;
                childCopy.transform.SetParent(to, false);
                childCopy.transform.localPosition = p; childCopy.transform.localRotation = r;
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            IEnumerable<FieldInfo> fields = from is MonoBehaviour
                ? Serialization.SerializedFields(from.GetType(), typeof(MonoBehaviour))
                : AllFields(from.GetType());
            foreach (FieldInfo f in fields) f.SetValue(to, Serialization.CloneValue(f.GetValue(from), map));
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }
    }
}
