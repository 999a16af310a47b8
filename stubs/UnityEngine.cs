// Stand-in for the Unity engine (a host program that can't be had here): only the members that this
// project's scripts call, under Unity's names, doing the plain work they expect. The screen and the
// speaker are console lines. Host is the host-only part: scene code, frames and the scene's objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Numeric = System.Numerics;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        internal Numeric.Quaternion q;
        public Quaternion(float x, float y, float z, float w) { q = new Numeric.Quaternion(x, y, z, w); }
    }

    public class GameObject
    {
        public string name, tag;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// An undefined tag gives null here, whereas Unity throws; like Unity, inactive objects are
        /// skipped.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = new Quaternion(0, 0, 0, 1);

        public Transform parent
        {
            get => parentTransform;
            // Unlike Unity, null can't be assigned here because value.children throws, and the old
            // parent keeps this transform in its children list.
            set { parentTransform = value; value.children.Add(this); }
        }

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only parent positions are added; parent rotation and scale, which Unity applies, are
        /// ignored.
        /// </summary>
        public Vector3 position => parent == null ? localPosition : parent.position + localPosition;

        public Vector3 forward
        {
            get
            {
                Numeric.Vector3 f = Numeric.Vector3.Transform(Numeric.Vector3.UnitZ, localRotation.q);
                return new Vector3(f.X, f.Y, f.Z);
            }
        }

        public void Rotate(Vector3 eulers)
        {
            const float radians = MathF.PI / 180;
            localRotation.q *= Numeric.Quaternion.CreateFromYawPitchRoll(eulers.y * radians, eulers.x * radians, eulers.z * radians);
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float length = MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            localRotation.q = Numeric.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(d.x, d.z), -MathF.Asin(d.y / length), 0);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Host.timers.Add(new Host.Timer { owner = this, method = methodName, due = Host.time + time, rate = repeatRate });
        public void CancelInvoke(string methodName) => Host.timers.RemoveAll(t => t.owner == this && t.method == methodName);
        public void StartCoroutine(IEnumerator routine) => Host.timers.Add(new Host.Timer { owner = this, routine = routine, due = Host.time });
        public static void print(object message) => Console.WriteLine(message);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class TextMesh : Component { public string text; }
    public class Material { }
    public class Skybox : Component { public Material material; }
    public class AudioClip { public string name; }

    public class AudioSource : Component
    {
        public bool mute, isPlaying;
        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip?.name);
    }

    public class Animator : Component
    {
        public void Play(string stateName) => Console.WriteLine("Animation: " + stateName);
    }

    public static class Resources
    {
        /// <summary>
        /// The file of that name, any extension, under the output's Resources folder; null where there is none.
        /// </summary>
        public static T Load<T>(string path) where T : AudioClip, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            return Directory.Exists(folder) && Directory.GetFiles(folder, name + ".*").Length > 0 ? new T { name = name } : null;
        }
    }

    /// <summary>
    /// Nothing in these files stores a value, so every key reads 0, as on a fresh install.
    /// </summary>
    public static class PlayerPrefs
    {
        public static int GetInt(string key) => 0;
    }

    public class WWW
    {
        private static readonly Dictionary<string, WWW> cache = new Dictionary<string, WWW>();
        private readonly byte[] bytes;
        public readonly string error;

        /// <summary>
        /// Downloads before it returns (http, or file://), so the request is always done.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                bytes = url.StartsWith("file://") ? File.ReadAllBytes(new Uri(url).LocalPath) : new HttpClient().GetByteArrayAsync(url).Result;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        /// <summary>
        /// Fixed at 1, where Unity reports the download's progress.
        /// </summary>
        public float progress => 1;
        public AssetBundle assetBundle => error == null ? new AssetBundle(bytes) : null;

        /// <summary>
        /// This cache is a static in-memory dictionary of successful downloads that lasts for the
        /// process and survives Host.Load, whereas Unity caches bundles on disk across runs.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            if (cache.TryGetValue(url + "#" + version, out WWW cached)) return cached;
            WWW www = new WWW(url);
            if (www.error == null) cache[url + "#" + version] = www;
            return www;
        }
    }

    public class AssetBundle
    {
        private readonly byte[] bytes;
        internal AssetBundle(byte[] bytes) { this.bytes = bytes; }

        public string[] GetAllScenePaths()
        {
            using ZipArchive zip = new ZipArchive(new MemoryStream(bytes));
            return zip.Entries.Select(e => e.FullName).Where(n => n.EndsWith(".unity")).ToArray();
        }
    }

    /// <summary>
    /// Host-only: the code that creates each scene's objects, the frame loop and the current scene's objects.
    /// </summary>
    public static class Host
    {
        private const float deltaTime = 0.02f;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static double time;
        internal static string scene, next;
        internal static readonly List<Timer> timers = new List<Timer>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public double due, rate;
        }

        /// <summary>
        /// The current scene's objects are gone and the new scene's code runs; a name with no code loads an empty scene.
        /// </summary>
        public static void Load(string name)
        {
            objects.Clear();
            timers.Clear();
            touching.Clear();
            scene = name;
            next = null;
            Console.WriteLine("Scene loaded: " + name);
            // Unity refuses a scene that is not in the build and keeps the current one; here the
            // old objects are already cleared.
            if (scenes.TryGetValue(name, out Action build)) build();
        }

        public static void Frame()
        {
            List<MonoBehaviour> scripts = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            // Awake runs here for inactive objects too, whereas Unity waits until the object is
            // first active.
            foreach (MonoBehaviour s in scripts.Where(s => !s.awake)) { s.awake = true; s.Send("Awake"); }
            scripts = scripts.Where(s => s.gameObject.activeInHierarchy).ToList();
            foreach (MonoBehaviour s in scripts.Where(s => !s.started)) { s.started = true; s.Send("Start"); }
            // One FixedUpdate runs per frame at a fixed 0.02 seconds, where Unity may run zero or
            // several per rendered frame.
            foreach (MonoBehaviour s in scripts) s.Send("FixedUpdate");
            Physics();
            foreach (MonoBehaviour s in scripts) s.Send("Update");
            foreach (Timer t in timers.ToList())
                while (timers.Contains(t) && t.due <= time + 1e-9)
                {
                    if (t.routine != null)
                    {
                        if (t.routine.MoveNext()) t.due = time + (t.routine.Current is WaitForSeconds w ? w.seconds : deltaTime);
                        else timers.Remove(t);
                    }
                    else
                    {
                        if (t.rate > 0) t.due += t.rate;
                        else timers.Remove(t);
                        t.owner.Send(t.method);
                    }
                }
            time += deltaTime;
            if (next != null) Load(next);
        }

        private static void Physics()
        {
            List<GameObject> active = objects.Where(o => o.activeInHierarchy).ToList();
            foreach (Rigidbody body in active.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null && !b.isKinematic))
            {
                body.velocity.y -= 9.81f * deltaTime;
                Vector3 p = body.transform.localPosition + body.velocity * deltaTime;
                if (p.y < 0) { p.y = 0; body.velocity.y = Math.Max(body.velocity.y, 0); }
                body.transform.localPosition = p;
            }
            List<SphereCollider> colliders = active.Select(o => o.GetComponent<SphereCollider>()).Where(c => c != null).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    // Unity sends trigger messages only when one side has a Rigidbody, and checks
                    // any collider shape; here any sphere pair with a trigger counts.
                    if ((a.isTrigger || b.isTrigger) && d.x * d.x + d.y * d.y + d.z * d.z < (a.radius + b.radius) * (a.radius + b.radius))
                        now.Add((a, b));
                }
            foreach ((Collider a, Collider b) in now) Touch(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p))) Touch(a, b, "OnTriggerExit");
            touching = now;
        }

        private static void Touch(Collider a, Collider b, string message)
        {
            foreach (MonoBehaviour s in a.gameObject.components.OfType<MonoBehaviour>()) s.Send(message, b);
            foreach (MonoBehaviour s in b.gameObject.components.OfType<MonoBehaviour>()) s.Send(message, a);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) { Host.next = sceneName; }
        /// <summary>
        /// Returns nothing, where Unity returns an AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) { Host.next = sceneName; }
        public static Scene GetActiveScene() => new Scene { name = Host.scene };
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        private float fill;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }

    public class InputField : Component { }
}

namespace UnityEngine.XR
{
    public static class XRSettings { public static bool enabled = true; }
}

namespace UnityEngine.Networking { }
namespace UnityEngine.SocialPlatforms { }
namespace UnityEngine.EventSystems { }
