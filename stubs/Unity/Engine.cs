// Stand-in for Unity's engine services that the scripts use: time, screen, application, input,
// PlayerPrefs, logging, Resources, camera projection, colliders and contacts, renderers, animators,
// audio, WWW (a real HTTP GET), yield instructions and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        static double real;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        /// <summary>
        /// Unlike Unity's real clock, this is the sum of the unscaled deltas given to Frame, so two
        /// frames of 1/60 give about 0.033 whatever the wall time.
        /// </summary>
        public static float realtimeSinceStartup => (float)real;
        public static int frameCount { get; private set; }

        internal static void Advance(float delta)
        {
            frameCount++;
            unscaledDeltaTime = delta;
            deltaTime = delta * timeScale;
            time += deltaTime;
            real += delta;
        }

        internal static void Reset()
        {
            real = 0; timeScale = 1; deltaTime = unscaledDeltaTime = time = 0; frameCount = 0;
        }
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft }
    public static class Screen
    {
        /// <summary>
        /// These are fixed defaults that a host may overwrite, while Unity makes them read-only and
        /// reports the real window size.
        /// </summary>
        public static int width = 1080, height = 1920;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public static class Application
    {
        static string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-persistent");
        public static string persistentDataPath
        {
            get { System.IO.Directory.CreateDirectory(path); return path; }
            set => path = value;
        }
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate = -1;
        /// <summary>
        /// This only raises a flag for the host and nothing stops, unlike Unity, where the player
        /// quits.
        /// </summary>
        public static void Quit() => UnityHost.QuitRequested = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public enum KeyCode { A, D, Escape }
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => UnityHost.keysDown.Contains(key);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept in memory only and cleared by UnityHost.Reset, unlike Unity, which
        /// writes preferences to disk so they last between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string line = message?.ToString() ?? "Null";
            UnityHost.Log.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class Resources
    {
        /// <summary>What the host registered under the path, else a blank placeholder named after it.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (UnityHost.resources.TryGetValue(path, out Object o) && o is T found) return found;
            // Unity returns null for a path with no asset, but here the placeholder is stored, so
            // later loads of the path return the same instance.
            Object blank = typeof(T) == typeof(GameObject) ? UnityHost.Asset(new GameObject(path)) : (Object)Activator.CreateInstance(typeof(T), true);
            blank.name = path;
            UnityHost.resources[path] = blank;
            return (T)blank;
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] Dictionary<string, bool> bools;
        public void SetBool(string name, bool value) => (bools ??= new Dictionary<string, bool>())[name] = value;
        public bool GetBool(string name) => bools != null && bools.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, isPlaying;
        /// <summary>For the host: the clip of the last one-shot played.</summary>
        public AudioClip lastOneShot;
        /// <summary>
        /// Unlike Unity, isPlaying never turns false when a clip ends, and only Stop clears it.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => lastOneShot = clip;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => UnityHost.AllObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float HalfHeight(float depth) => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2) * depth;
        float Aspect => Screen.width / (float)Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(l.z);
            return new Vector3(l.x / (h * Aspect) / 2 + 0.5f, l.y / h / 2 + 0.5f, l.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float h = HalfHeight(s.z);
            var l = new Vector3((s.x / Screen.width - 0.5f) * 2 * h * Aspect, (s.y / Screen.height - 0.5f) * 2 * h, s.z);
            return transform.position + transform.rotation * l;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Where the ray through the screen point meets the rectangle's plane (or the point itself without a camera).</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            if (cam == null) return true;
            Vector3 origin = cam.transform.position, dir = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1)) - origin;
            Vector3 n = rect.rotation * Vector3.forward;
            float d = Vector3.Dot(dir, n);
            if (MathF.Abs(d) < 1e-6f) return false;
            worldPoint = origin + dir * (Vector3.Dot(rect.position - origin, n) / d);
            return true;
        }
    }

    /// <summary>An axis-aligned box around the transform's position; size is set by the host.</summary>
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center, size = Vector3.one;

        internal bool Live => enabled && gameObject.activeInHierarchy;
        /// <summary>
        /// The box ignores the transform's rotation, unlike a Unity BoxCollider, which turns with
        /// its object.
        /// </summary>
        internal Vector3 Min => transform.position + center - Vector3.Scale(size, transform.lossyScale) / 2;
        internal Vector3 Max => transform.position + center + Vector3.Scale(size, transform.lossyScale) / 2;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static List<Collider> Live() => UnityHost.AllObjects().SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live).ToList();

        public static Collider[] OverlapSphere(Vector3 position, float radius) => Live().Where(c =>
        {
            Vector3 min = c.Min, max = c.Max;
            var closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
            return Vector3.Distance(closest, position) <= radius;
        }).ToArray();

        /// <summary>Sends OnCollisionEnter to both objects when two solid colliders start to touch.</summary>
        internal static void Step(HashSet<(Collider, Collider)> contacts)
        {
            List<Collider> solid = Live().Where(c => !c.isTrigger).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < solid.Count; i++)
                for (int j = i + 1; j < solid.Count; j++)
                {
                    Collider a = solid[i], b = solid[j];
                    Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
                    // Unity sends OnCollisionEnter only when at least one of the pair has a
                    // Rigidbody, but here any two overlapping non-trigger colliders on different
                    // objects do.
                    if (a.gameObject == b.gameObject || amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z)
                        continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    Send(a.gameObject, new Collision { collider = b });
                    Send(b.gameObject, new Collision { collider = a });
                }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Send(GameObject go, Collision collision)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.onEnabled) UnityHost.Call(mb, "OnCollisionEnter", collision);
        }
    }

    public class WaitForEndOfFrame { }
    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForSecondsRealtime
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    /// <summary>A real HTTP GET; coroutines that yield it resume once it is done.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<(string text, string error)> request;
        public WWW(string url) { request = Get(url); }
        public bool isDone => request.IsCompleted;
        public string text => isDone ? request.Result.text : "";
        public string error => isDone ? request.Result.error : null;

        static async Task<(string, string)> Get(string url)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(url);
                string body = await response.Content.ReadAsStringAsync();
                return response.IsSuccessStatusCode ? (body, null) : (body, (int)response.StatusCode + " " + response.ReasonPhrase);
            }
            catch (Exception e)
            {
                return ("", e.Message);
            }
        }
    }

    /// <summary>A scene load: progress climbs to 0.9 over frames and holds there until allowSceneActivation.</summary>
    public class AsyncOperation
    {
        internal string scene;
        public float progress { get; private set; }
        public bool allowSceneActivation = true;
        public bool isDone { get; private set; }

        internal void Step()
        {
            // Fixed 0.3 steps stand in for real loading: 0.3, 0.6, then 0.9 on the third frame,
            // when the scene loads if activation is allowed.
            progress = Math.Min(0.9f, progress + 0.3f);
            if (progress < 0.9f || !allowSceneActivation) return;
            SceneManager.LoadScene(scene);
            progress = 1;
            isDone = true;
            UnityHost.loads.Remove(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static string active = "";

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>Destroys every root object not kept by DontDestroyOnLoad; the named scene becomes the active one.</summary>
        public static void LoadScene(string sceneName)
        {
            // Unlike Unity, which loads at the next frame and builds the new scene's objects, this
            // only passes the old roots to Object.Destroy and renames the active scene.
            foreach (GameObject go in UnityHost.roots.Where(g => !g.keepOnLoad).ToList()) Object.Destroy(go);
            active = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            UnityHost.loads.Add(op);
            return op;
        }
    }
}
