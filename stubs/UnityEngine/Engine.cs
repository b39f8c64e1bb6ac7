// Stand-in for the Unity player loop, driven by the host: scenes, frames, messages, coroutines, invokes and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly MainScheduler main = new MainScheduler();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool building, running;
        static string nextScene;
        internal static int frameCount;
        internal static float clock, time, fixedTime, frameDelta;
        internal static bool inFixed;

        public static float Now => clock;

        public static void Reset()
        {
            foreach (var go in objects.ToArray())
                Kill(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            keys.Clear();
            nextScene = null;
            frameCount = 0;
            clock = time = fixedTime = frameDelta = 0f;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Application.targetFrameRate = -1;
            PlayerPrefs.Reload();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void LoadScene(string name) => OnMain(() => Build(name));

        public static void PressKey(KeyCode key) => keys.Add(key);

        internal static bool KeyDown(KeyCode key) => keys.Contains(key);

        public static void Prefab(GameObject root) => root.prefab = true;

        public static void Run(float seconds)
        {
            float end = clock + seconds;
            // Time moves only while the host calls Run or Frame. Run(1) at the default 60 fps
            // steps 60 frames, and the 1e-4 margin keeps float rounding from adding a 61st.
            while (clock < end - 1e-4f)
                Frame();
        }

        public static void Frame() => OnMain(Step);

        static void OnMain(Action action)
        {
            if (running)
            {
                action();
                return;
            }
            running = true;
            try
            {
                var task = new Task(action);
                task.RunSynchronously(main);
                if (task.Exception != null)
                    throw task.Exception.InnerException;
            }
            finally
            {
                running = false;
            }
        }

        static void Build(string name)
        {
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null && !go.keep)
                    Kill(go);
            building = true;
            try
            {
                // Scenes are code registered with RegisterScene; an unregistered name throws
                // KeyNotFoundException out to the host, whereas Unity logs an error and loads
                // nothing.
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null && InScene(go))
                    Activate(go);
        }

        static void Step()
        {
            // Each frame lasts exactly 1/targetFrameRate seconds, or 1/60 when the rate is unset,
            // rather than measured time. At 30 and timeScale 0.5, unscaled time gains 0.0333 per
            // frame and deltaTime is 0.0167.
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            frameCount++;
            frameDelta = 1f / rate;
            clock += frameDelta;
            time += frameDelta * Time.timeScale;
            // Tasks queued to the engine's scheduler run only at this drain and at the one after
            // coroutines, so they advance only while the host steps frames.
            main.Drain();
            RunStarts();
            while (fixedTime + Time.fixedDeltaTime <= time + 1e-6f)
            {
                fixedTime += Time.fixedDeltaTime;
                inFixed = true;
                try
                {
                    foreach (var b in Behaviours())
                        if (Alive(b))
                            Call(b, "FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                }
                finally
                {
                    inFixed = false;
                }
                RunStarts();
            }
            foreach (var b in Behaviours())
                if (Alive(b) && b.started)
                    Call(b, "Update");
            RunInvokes();
            RunCoroutines();
            main.Drain();
            foreach (var b in Behaviours())
                if (Alive(b))
                    Call(b, "LateUpdate");
            keys.Clear();
            EndOfFrame();
        }

        static bool Alive(MonoBehaviour b) => !b.destroyed && b.enabled && b.go.activeInHierarchy;

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy && InScene(go))
                    list.AddRange(go.components.OfType<MonoBehaviour>().Where(b => b.enabled));
            return list;
        }

        static void RunStarts()
        {
            foreach (var b in Behaviours())
            {
                if (b.started || !Alive(b))
                    continue;
                b.started = true;
                Call(b, "Start");
            }
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                int i = invokes.IndexOf(inv);
                if (i < 0 || inv.time > time)
                    continue;
                if (inv.rate > 0)
                    invokes[i] = (inv.owner, inv.method, inv.time + inv.rate, inv.rate);
                else
                    invokes.RemoveAt(i);
                if (!inv.owner.destroyed)
                    Call(inv.owner, inv.method, null, true);
            }
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done)
                    continue;
                // Anything else yielded, null or not, resumes at the next frame's coroutine step
                // after Update. Unity resumes WaitForEndOfFrame after the same frame is rendered,
                // and WaitForFixedUpdate after the next physics step.
                bool ready = c.wait switch
                {
                    WaitForSeconds _ => time >= c.until,
                    WaitForSecondsRealtime _ => clock >= c.until,
                    Coroutine other => other.done,
                    _ => frameCount > c.frame,
                };
                if (ready)
                    Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void EndOfFrame()
        {
            foreach (var d in doomed.ToArray())
            {
                if (d.time > time)
                    continue;
                doomed.Remove(d);
                if (!d.obj.destroyed)
                    Kill(d.obj);
            }
            if (nextScene != null)
            {
                string name = nextScene;
                nextScene = null;
                Build(name);
            }
        }

        internal static void LoadLater(string name) => nextScene = name;

        internal static bool InScene(GameObject go) => !go.destroyed && !go.transform.root.gameObject.prefab;

        internal static IEnumerable<T> Find<T>()
        {
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy && InScene(go))
                    foreach (var c in go.components.OfType<T>())
                        yield return c;
            foreach (var go in objects.ToArray())
                if (go is T t && go.activeInHierarchy && InScene(go))
                    yield return t;
        }

        internal static GameObject Root(Object o) => (o is Component c ? c.go : (GameObject)o).transform.root.gameObject;

        #region messages

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m))
                return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static bool Call(MonoBehaviour b, string name, object arg = null, bool required = false)
        {
            var m = Method(b.GetType(), name);
            if (m == null)
            {
                if (required)
                    Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
                return false;
            }
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void Send(GameObject go, string name, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                if (!b.destroyed && InScene(go))
                    Call(b, name, arg);
        }

        static void Awaken(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour m)
                    Call(m, "Awake");
            }
            if (c is MonoBehaviour b && b.enabled && !b.onEnabled && !b.destroyed && b.go.activeInHierarchy)
            {
                b.onEnabled = true;
                Call(b, "OnEnable");
            }
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy || go.destroyed)
                return;
            foreach (var c in go.components.ToArray())
                if (!c.destroyed && go.activeInHierarchy)
                    Awaken(c);
            foreach (var child in go.transform.children.ToArray())
                Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            if (!go.active)
                return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                Disable(b);
            foreach (var child in go.transform.children.ToArray())
                Deactivate(child.gameObject);
        }

        static void Disable(MonoBehaviour b)
        {
            // Disabling only the script also stops its coroutines here. In Unity a coroutine stops
            // when its GameObject is deactivated or the script is destroyed, but it keeps running
            // when only enabled is set to false.
            StopCoroutines(b, c => true);
            if (!b.onEnabled)
                return;
            b.onEnabled = false;
            Call(b, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (building || !InScene(go) || was == go.activeInHierarchy)
                return;
            if (was)
            {
                bool self = go.active;
                go.active = true;
                Deactivate(go);
                go.active = self;
            }
            else
                Activate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || !(b is MonoBehaviour m) || !InScene(b.go) || !b.go.activeInHierarchy)
                return;
            if (b.enabled)
                Awaken(m);
            else
                Disable(m);
        }

        internal static void Added(Component c)
        {
            if (!building && InScene(c.go) && c.go.activeInHierarchy)
                Awaken(c);
        }

        #endregion

        #region destruction

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null)
                return;
            if (t <= 0f)
                obj.dying = true;
            doomed.Add((obj, time + t));
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray())
                    Kill(child.gameObject);
                foreach (var c in go.components.ToArray())
                    Kill(c);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
                return;
            }
            var comp = (Component)obj;
            if (comp is MonoBehaviour b)
            {
                Disable(b);
                CancelInvoke(b, null);
                if (b.awoken && InScene(b.go))
                    Call(b, "OnDestroy");
            }
            comp.destroyed = true;
            if (!(comp is Transform))
                comp.go.components.Remove(comp);
        }

        #endregion

        #region coroutines and invokes

        // As in Unity, only a coroutine started by name can be stopped by name.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method = null)
        {
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (c.owner.destroyed || !c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frameCount;
            if (c.wait is WaitForSeconds s)
                c.until = time + s.seconds;
            else if (c.wait is WaitForSecondsRealtime r)
                c.until = clock + r.seconds;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)owner && match(c))
                    c.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate) => invokes.Add((owner, method, time + delay, rate));

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));

        #endregion

        #region cloning

        internal static Object Clone(Object original, Transform parent, (Vector3 pos, Quaternion rot)? place)
        {
            var map = new Dictionary<Object, Object>();
            var source = original is Component oc ? oc.go : (GameObject)original;
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CloneObject(source, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, (Component)pair.Value, map);
                copy.name = source.name + "(Clone)";
                if (parent != null)
                    copy.transform.SetParent(parent, false);
                if (place != null)
                {
                    copy.transform.position = place.Value.pos;
                    copy.transform.rotation = place.Value.rot;
                }
            }
            finally
            {
                building = wasBuilding;
            }
            if (!building && InScene(copy))
                Activate(copy);
            return map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { active = source.active };
            map[source] = copy;
            foreach (var c in source.components.Where(c => !c.destroyed))
            {
                if (c is Transform t)
                {
                    copy.transform.localPosition = t.localPosition;
                    copy.transform.localRotation = t.localRotation;
                    copy.transform.localScale = t.localScale;
                    map[t] = copy.transform;
                    continue;
                }
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children)
            {
                var cc = CloneObject(child.gameObject, map);
                cc.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            bool script = from is MonoBehaviour;
            for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || (script && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
                        continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                        arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        copy.Add(Remap(item, map));
                    return copy;
            }
            var type = value.GetType();
            // Only serializable classes from the same assembly as Engine are deep-copied here;
            // Unity copies every serializable class held in a serialized field.
            if (type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && type.Assembly == typeof(Engine).Assembly)
            {
                var copy = Activator.CreateInstance(type, true);
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, Remap(f.GetValue(value), map));
                return copy;
            }
            // Any other reference value, such as a Dictionary, ends up shared by the original and
            // the clone. Unity does not serialize such a value, so its clone keeps whatever its
            // own constructor set.
            return value;
        }

        #endregion

        sealed class MainScheduler : TaskScheduler
        {
            readonly Queue<Task> queue = new Queue<Task>();

            protected override void QueueTask(Task task) => queue.Enqueue(task);
            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => TryExecuteTask(task);
            protected override IEnumerable<Task> GetScheduledTasks() => queue.ToArray();

            internal void Drain()
            {
                while (queue.Count > 0)
                    TryExecuteTask(queue.Dequeue());
            }
        }
    }
}
