// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed, dying;
        string _name = string.Empty;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        /// <summary>
        /// Equals here is reference identity only, so a destroyed object does not equal null,
        /// unlike Unity, whose Equals applies the same destroyed-counts-as-null rule as ==.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives just the name in this stub, whereas Unity also appends the type name in
        /// parentheses.
        /// </summary>
        public override string ToString() => name;

        public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
        public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, (position, rotation));
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, (position, rotation));

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) => Engine.Root(target).keep = true;
        public static T FindObjectOfType<T>() where T : Object => Engine.Find<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Find<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, prefab, keep;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            var t = new Transform();
            t.go = this;
            components.Add(t);
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            list.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
            foreach (var child in go.transform.children.ToArray())
                Collect(child.gameObject, list, includeInactive);
        }

        public void SendMessage(string methodName, object value = null) => Engine.Send(this, methodName, value);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool onEnabled, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName, object value) =>
            Engine.StartCoroutine(this, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, new[] { value }), methodName);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.routine == routine);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.method == methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = go.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            Engine.ActiveChanged(go, was);
        }

        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Matches only a direct child by exact name in this stub; Unity's Find also accepts a
        /// slash-separated path to reach deeper descendants.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return _parent == null ? q : _parent.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 w)
        {
            var q = Quaternion.Inverse(localRotation) * ((_parent == null ? w : _parent.InverseTransformPoint(w)) - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are ignored in this stub, whereas Unity keeps them in the attribute's public
        /// min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
}
