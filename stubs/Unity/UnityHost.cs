// Stand-in for the Unity player loop. A host (the example, a test) builds the scene's objects, registers
// prefabs, and runs frames with Frame(delta): Start/Update, coroutines, Invoke timers, async loads, tweens,
// physics contacts, end-of-frame coroutines, then the deferred destroys. Reset() clears the scene, time,
// PlayerPrefs and every stand-in's state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class UnityHost
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        /// <summary>0 outside a frame, 1 in its main part, 2 in its end-of-frame part.</summary>
        static int phase;

        /// <summary>Every line that Debug.Log or print wrote, in order.</summary>
        public static readonly List<string> Log = new List<string>();
        public static bool QuitRequested { get; internal set; }

        public static void Reset(string persistentDataPath = null)
        {
            foreach (GameObject go in AllObjects().ToList())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            roots.Clear(); destroyQueue.Clear(); routines.Clear(); invokes.Clear(); loads.Clear();
            resources.Clear(); pressed.Clear(); keysDown.Clear(); contacts.Clear(); Log.Clear();
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Screen.width = 1080; Screen.height = 1920;
            Application.platform = RuntimePlatform.LinuxPlayer;
            if (persistentDataPath != null) Application.persistentDataPath = persistentDataPath;
            QuitRequested = false;
            SceneManager.active = "";
            DG.Tweening.DOTween.tweens.Clear();
            HedgehogTeam.EasyTouch.EasyTouch.ResetAll();
            PathologicalGames.PoolManager.Pools.Clear();
            lygame.LyAds.ResetAll();
            lygame.LyGames.ResetAll();
            lygame.GameRank.users.Clear();
        }

        /// <summary>Makes a GameObject a prefab asset: it leaves the scene and its own components never run.</summary>
        public static GameObject Asset(GameObject go)
        {
            go.isAsset = true;
            roots.Remove(go);
            Sync(go);
            return go;
        }

        /// <summary>Registers an asset where Resources.Load finds it.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) Asset(go);
            resources[path] = asset;
        }

        /// <summary>Presses a key for the next frame (Input.GetKeyDown).</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        public static void Frame(float delta = 1f / 60)
        {
            Time.Advance(delta);
            keysDown = pressed;
            pressed = new HashSet<KeyCode>();
            phase = 1;
            try
            {
                foreach (MonoBehaviour mb in Behaviours())
                    if (mb.onEnabled && !mb.started) { mb.started = true; Call(mb, "Start"); }
                // Unity also calls FixedUpdate and LateUpdate each frame, but this loop calls
                // neither, and physics contacts are checked once per frame rather than on a fixed
                // step.
                foreach (MonoBehaviour mb in Behaviours())
                    if (mb.onEnabled && mb.started) Call(mb, "Update");
                StepRoutines(false);
                foreach (var inv in invokes.Where(i => i.due <= Time.time).ToList())
                {
                    invokes.Remove(inv);
                    if (inv.owner) Call(inv.owner, inv.method);
                }
                foreach (AsyncOperation op in loads.ToList()) op.Step();
                DG.Tweening.DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
                Physics.Step(contacts);
                phase = 2;
                StepRoutines(true);
                foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
                destroyQueue.Clear();
            }
            finally { phase = 0; }
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message method by name, whatever its access level; exceptions reach the host.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return null;
            // Unity catches an exception from a script callback, logs it and carries on, but here
            // it is rethrown with its original stack, so inside Frame the rest of that frame is
            // skipped.
            try { return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        /// <summary>Brings the lifecycle of a GameObject and its children in line with their active state.</summary>
        internal static void Sync(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed) continue;
                if (go.activeInHierarchy && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                bool should = go.activeInHierarchy && mb.enabled && !mb.destroyed;
                if (should && !mb.onEnabled) { mb.onEnabled = true; Call(mb, "OnEnable"); }
                else if (!should && mb.onEnabled)
                {
                    mb.onEnabled = false;
                    if (!go.activeInHierarchy) foreach (Coroutine r in routines.Where(r => r.owner == mb)) r.done = true;
                    Call(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToList()) Sync(child.gameObject);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyNow(c);
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    foreach (Coroutine r in routines.Where(r => r.owner == mb)) r.done = true;
                    if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                if (!(c is Transform)) c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        internal static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(src, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
            copy.name = src.name + "(Clone)";
            copy.transform.parentT = parent;
            if (parent != null) parent.children.Add(copy.transform);
            else roots.Add(copy);
            if (placed) { copy.transform.position = position; copy.transform.rotation = rotation; }
            Sync(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject((Transform)Activator.CreateInstance(src.transform.GetType(), true))
            {
                name = src.name, tag = src.tag, layer = src.layer, active = src.active
            };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                Transform t = Clone(child.gameObject, map).transform;
                t.parentT = go.transform;
                go.transform.children.Add(t);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out Object m) ? m : o is Material mat ? new Material(mat) : o;
                case Delegate _: return null;
                // Each UnityEvent field gets a fresh empty event and delegates become null, so no
                // listener carries over, whereas Unity keeps an event's persistent listeners.
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList l:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (object x in l) list.Add(Remap(x, map));
                    return list;
                default: return v;
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            // This returns null with no log, where Unity reports an error for a coroutine started
            // on an inactive object.
            if (!owner.gameObject.activeInHierarchy) return null;
            var r = new Coroutine { owner = owner, name = name };
            r.stack.Push(body);
            routines.Add(r);
            Advance(r);
            return r;
        }

        static void StepRoutines(bool endOfFrame)
        {
            foreach (Coroutine r in routines.ToList())
                if (!r.done && r.endOfFrame == endOfFrame && r.ready()) Advance(r);
            routines.RemoveAll(r => r.done);
        }

        /// <summary>Runs a coroutine up to its next yield and sets what it waits for.</summary>
        static void Advance(Coroutine r)
        {
            while (!r.done)
            {
                if (!r.stack.Peek().MoveNext())
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) r.done = true;
                    continue;
                }
                object y = r.stack.Peek().Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                int frame = Time.frameCount;
                r.endOfFrame = y is WaitForEndOfFrame;
                switch (y)
                {
                    case WaitForEndOfFrame _:
                        int at = phase == 1 ? frame : frame + 1;
                        r.ready = () => Time.frameCount >= at;
                        break;
                    case WaitForSeconds w:
                        float until = Time.time + w.seconds;
                        r.ready = () => Time.time >= until;
                        break;
                    case WaitForSecondsRealtime w:
                        float real = Time.realtimeSinceStartup + w.seconds;
                        r.ready = () => Time.realtimeSinceStartup >= real - 1e-5f;
                        break;
                    case WWW www: r.ready = () => www.isDone; break;
                    case AsyncOperation op: r.ready = () => op.isDone; break;
                    case Coroutine c: r.ready = () => c.done; break;
                    default: r.ready = () => Time.frameCount > frame; break;
                }
                return;
            }
        }
    }
}
