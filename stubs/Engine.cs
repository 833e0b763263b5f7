// Stand-in for the Unity player: the lifecycle, Instantiate, Destroy, scene loads and the frame.
// Not Unity's code. The public members here are the host's side, called by the example and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int building;
        static object pendingScene;
        static float fixedTime;

        /// <summary>What the game logged since the host last took it.</summary>
        public static readonly List<string> Log = new List<string>();
        public static string SceneName { get; private set; }
        public static bool QuitRequested { get; set; }
        /// <summary>Frames a second: the target frame rate, or the default 60.</summary>
        public static int FrameRate => Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;

        internal static IEnumerable<GameObject> ActiveObjects() => objects.Where(g => g.activeInHierarchy).ToList();
        internal static List<T> ActiveComponents<T>() => ActiveObjects().SelectMany(g => g.components).OfType<T>().ToList();

        /// <summary>Adds a scene to the build list; its index is the order of adding.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Loads a scene now, as the player does at start.</summary>
        public static void Load(object scene)
        {
            pendingScene = scene;
            LoadPending();
        }

        internal static void RequestScene(object scene) => pendingScene = scene;
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>Calls into the game as Unity does: an exception is logged and the loop goes on.</summary>
        public static void Safely(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
            }
        }

        internal static MethodInfo Method(Type type, string name, int parameters = 0)
        {
            if (methods.TryGetValue((type, name + parameters), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name + parameters)] = found;
        }

        internal static void Call(Object target, string name, params object[] args)
        {
            MethodInfo method = Method(target.GetType(), name, args.Length);
            if (method != null) Safely(() => method.Invoke(target, args));
        }

        // Fields that Unity's serializer keeps: public or [SerializeField], not [NonSerialized].
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Attributes.HasFlag(FieldAttributes.NotSerialized) && !f.IsInitOnly) yield return f;
        }

        /// <summary>The serializer gives every UnityEvent field an instance.</summary>
        internal static void InitSerialized(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
                if (f.GetValue(target) == null && typeof(UnityEventBase).IsAssignableFrom(f.FieldType)) f.SetValue(target, Activator.CreateInstance(f.FieldType));
        }

        internal static Component Attach(GameObject gameObject, Component component)
        {
            component.go = gameObject;
            gameObject.components.Add(component);
            InitSerialized(component);
            if (component is MonoBehaviour behaviour && building == 0 && gameObject.activeInHierarchy)
                Awaken(new List<MonoBehaviour> { behaviour });
            return component;
        }

        static void Collect(GameObject gameObject, List<GameObject> list)
        {
            list.Add(gameObject);
            foreach (Transform child in gameObject.transform.children)
                if (child.gameObject.activeSelf) Collect(child.gameObject, list);
        }

        /// <summary>Awake for each behaviour, then OnEnable for the enabled ones.</summary>
        internal static void Activate(IEnumerable<GameObject> roots)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in roots) Collect(root, list);
            Awaken(list.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList());
            foreach (AudioSource source in list.SelectMany(g => g.components).OfType<AudioSource>())
                if (source.playOnAwake && source.clip != null) source.Play();
        }

        static void Awaken(List<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour b in behaviours)
                if (!b.awoken && !b.destroyed) { b.awoken = true; Call(b, "Awake"); }
            foreach (MonoBehaviour b in behaviours)
                if (b.enabled && !b.onEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy) SetEnabled(b, true);
        }

        internal static void SetEnabled(MonoBehaviour b, bool value)
        {
            if (b.onEnableCalled == value) return;
            b.onEnableCalled = value;
            Call(b, value ? "OnEnable" : "OnDisable");
        }

        /// <summary>OnDisable, and the coroutines stop.</summary>
        internal static void Deactivate(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(root, list);
            foreach (MonoBehaviour b in list.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                SetEnabled(b, false);
                b.StopAllCoroutines();
            }
        }

        internal static void Destroy(Object target, float t)
        {
            if (target != null) destroys.Add((target, Time.time + t));
        }

        /// <summary>
        /// No OnDestroy message is sent here, only OnDisable; Unity also calls OnDestroy on each
        /// behaviour it destroys.
        /// </summary>
        static void DestroyNow(Object target)
        {
            if (target == null) return;
            if (target is Component component && !(target is Transform))
            {
                if (component is MonoBehaviour b) { SetEnabled(b, false); b.StopAllCoroutines(); }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            // A Transform target destroys its whole object here; Unity refuses to destroy a
            // Transform component and logs an error instead.
            GameObject gameObject = (target as Component)?.gameObject ?? (GameObject)target;
            if (gameObject.activeInHierarchy) Deactivate(gameObject);
            gameObject.transform.SetParent(null, false);
            MarkDestroyed(gameObject);
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component c in gameObject.components) c.destroyed = true;
            foreach (Transform child in gameObject.transform.children) MarkDestroyed(child.gameObject);
            if (gameObject.GetComponent<AudioSource>() is AudioSource source) source.Stop();
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = (original as Component)?.gameObject ?? (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            building++;
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                    foreach (FieldInfo f in SerializedFields(c.GetType())) f.SetValue(pair.Value, Remap(f.GetValue(c), map));
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            building--;
            if (copy.activeInHierarchy) Activate(new[] { copy });
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelf };
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.angle = source.transform.angle;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = Attach(copy, (Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>References into the copied hierarchy point at the copy; others stay.</summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case UnityEventBase e: return e.Clone(map);
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Remap(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Remap(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (!type.IsClass || type == typeof(string) || value is Delegate || !type.Attributes.HasFlag(TypeAttributes.Serializable)) return value;
            object newValue = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in SerializedFields(type)) f.SetValue(newValue, Remap(f.GetValue(value), map));
            return newValue;
        }

        internal static void Step(Coroutine c)
        {
            bool more = false;
            Safely(() => more = c.routine.MoveNext());
            if (!more) { c.done = true; return; }
            c.resumeFrame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds, a nested coroutine included, waits only
            // one frame here; Unity waits until that coroutine finishes or until the instruction's
            // own condition holds.
            c.resumeTime = Time.time + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        /// <summary>
        /// One frame: input, Start and Update, coroutines and animation, fixed steps with the
        /// physics, then a pending scene load and the destroys (so that one asked for in Awake
        /// comes before Start).
        /// </summary>
        public static void Frame()
        {
            // Every frame lasts exactly one over the frame rate here, so at 60 each gets 1/60 of a
            // second; in Unity, frame lengths vary with the work done and deltaTime is capped by
            // maximumDeltaTime.
            float length = 1f / FrameRate;
            Time.frameCount++;
            Time.realtime += length;
            Time.deltaTime = length * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            InputSystem.InputAction.FirePerformed();

            List<MonoBehaviour> behaviours = ActiveComponents<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in behaviours)
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");

            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && Time.frameCount >= c.resumeFrame && Time.time >= c.resumeTime) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (Animator animator in ActiveComponents<Animator>()) animator.Advance(Time.deltaTime);

            // Fixed steps run after Update and the coroutines here; Unity runs FixedUpdate and the
            // physics step before Update in a frame.
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTime -= Time.fixedDeltaTime;
                foreach (MonoBehaviour b in ActiveComponents<MonoBehaviour>())
                    if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }

            LoadPending();
            foreach ((Object target, float time) in destroys.ToList())
                if (time <= Time.time) { destroys.Remove((target, time)); DestroyNow(target); }
            objects.RemoveAll(g => g.destroyed);
        }

        static void LoadPending()
        {
            if (pendingScene == null) return;
            int index = pendingScene is int i ? i : SceneIndex((string)pendingScene);
            pendingScene = null;
            foreach (GameObject root in objects.Where(g => g.transform.parent == null && !g.dontDestroy).ToList()) DestroyNow(root);
            objects.RemoveAll(g => g.destroyed);
            destroys.RemoveAll(d => d.target == null);
            List<GameObject> before = objects.ToList();
            SceneName = scenes[index].name;
            building++;
            try { scenes[index].build(); }
            finally { building--; }
            Activate(objects.Except(before).Where(g => g.transform.parent == null && g.activeSelf).ToList());
        }
    }
}
