// Stand-in for Unity's object model: Object (null-equality once destroyed, Instantiate, deferred Destroy),
// GameObject, Component, MonoBehaviour (coroutines, Invoke) and the Transform hierarchy. The lifecycle
// itself runs in UnityHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        [NonSerialized] internal bool destroyed;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object => UnityHost.Instantiate(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => UnityHost.Instantiate(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            UnityHost.Instantiate(original, null, true, position, rotation);

        /// <summary>Deferred to the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) UnityHost.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object =>
            UnityHost.AllObjects().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        [NonSerialized] internal bool active = true, isAsset, keepOnLoad;
        [NonSerialized] public Transform transform;
        [NonSerialized] internal List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            SetTransform(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            UnityHost.roots.Add(this);
            foreach (Type t in types.Where(t => t != typeof(RectTransform) && t != typeof(Transform))) AddComponent(t);
        }
        internal GameObject(Transform t) { SetTransform(t); }

        void SetTransform(Transform t)
        {
            t.gameObject = this;
            if (transform == null) components.Insert(0, t);
            else components[components.IndexOf(transform)] = t;
            transform = t;
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed &&
            (transform.parent == null ? !isAsset : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            UnityHost.Sync(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            bool ui = type == typeof(RectTransform) || type.Namespace == "UnityEngine.UI";
            if (ui && !(transform is RectTransform)) SwapToRect();
            if (type == typeof(RectTransform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            UnityHost.Sync(this);
            return c;
        }

        void SwapToRect()
        {
            Transform old = transform;
            var rt = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt.parentT = old.parentT;
            rt.children = old.children;
            foreach (Transform c in rt.children) c.parentT = rt;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            SetTransform(rt);
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            T mine = GetComponent<T>();
            if (mine != null) return mine;
            foreach (Transform c in transform.children)
            {
                T found = c.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { _enabled = value; if (gameObject != null) UnityHost.Sync(gameObject); }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> ready;
        internal bool endOfFrame, done;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, onEnabled, started;

        public Coroutine StartCoroutine(IEnumerator routine) => UnityHost.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) =>
            UnityHost.StartRoutine(this, (IEnumerator)UnityHost.Call(this, methodName), methodName);

        /// <summary>Stops every coroutine started under that name on this behaviour.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine r in UnityHost.routines.Where(r => r.owner == this && r.name == methodName)) r.done = true;
        }

        /// <summary>Calls the method after scaled seconds, even if the object was deactivated meanwhile.</summary>
        public void Invoke(string methodName, float time) =>
            UnityHost.invokes.Add((this, methodName, Time.time + time));

        public void CancelInvoke(string methodName) => UnityHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// This is read-only here. In Unity, parent can also be set, which reparents the transform
        /// and keeps its world position, rotation and scale.
        /// </summary>
        public Transform parent => parentT;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }

        /// <summary>Finds a descendant by a path of child names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentT != null) parentT.children.Remove(this);
            else UnityHost.roots.Remove(gameObject);
            parentT = parent;
            if (parent != null) parent.children.Add(this);
            else if (!gameObject.isAsset) UnityHost.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            UnityHost.Sync(gameObject);
        }

        /// <summary>
        /// A root object keeps its place here. In Unity, SetAsFirstSibling on a root object moves
        /// it to the front of the scene's root objects.
        /// </summary>
        public void SetAsFirstSibling()
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(0, this);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Rotate(Quaternion.AngleAxis(angle, axis), relativeTo);
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Rotate(Quaternion.Euler(eulers), relativeTo);
        void Rotate(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

        /// <summary>Enumerates a snapshot of the children, so changes during the loop are safe.</summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These are plain fields, unlinked to localPosition or any anchors, so writing them moves
        /// nothing. In Unity they are computed from the transform's anchors, pivot and size, and
        /// setting them moves or resizes the rect.
        /// </summary>
        public Vector3 anchoredPosition3D;
        public Vector2 offsetMin, offsetMax;
    }
}
