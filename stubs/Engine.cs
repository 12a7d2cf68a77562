// Stand-in for the Unity engine's core: objects, components, the frame loop, coroutines, time, input, screen, application and math types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        // The current scene's objects, in the order they were made.
        public static List<GameObject> All = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public GameObject parent;
        public List<GameObject> children = new List<GameObject>();
        bool active = true;

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            if (parent != null) parent.children.Add(this);
            All.Add(this);
            // Every object gets a RectTransform as its first component, which transform returns,
            // whereas Unity gives non-UI objects a plain Transform.
            AddComponent<RectTransform>();
        }

        public GameObject gameObject => this;
        public RectTransform transform => (RectTransform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (parent == null || parent.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active) return;
            if (!value)
            {
                // Only coroutines stop on deactivation, and activation only runs Awake once. Unity
                // also calls OnDisable and OnEnable on each change, which never happens here.
                foreach (var g in Subtree().Where(g => g.activeInHierarchy))
                    foreach (var b in g.components.OfType<MonoBehaviour>()) b.StopAllCoroutines();
                active = false;
            }
            else
            {
                active = true;
                foreach (var g in Subtree().Where(g => g.activeInHierarchy).ToList())
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) b.Wake();
            }
        }

        public IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (var c in children.ToList())
                foreach (var g in c.Subtree()) yield return g;
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy) b.Wake();
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive descendants are searched too, whereas Unity's GetComponentInChildren&lt;T&gt;()
        /// skips inactive objects unless includeInactive is true.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class => Subtree().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

        public IEnumerable<Component> Components => components;

        public static GameObject Find(string name) => All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public RectTransform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax, offsetMin, offsetMax;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// Ignored here, whereas in Unity adding a component with this attribute also adds the required
    /// one.
    /// </summary>
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type t) { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Wake()
        {
            if (awoken || Engine.building) return;
            awoken = true;
            Engine.Call(this, "Awake");
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        // By name, for a method without arguments: StopCoroutine(name) stops these.
        public Coroutine StartCoroutine(string methodName) =>
            Begin((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null), methodName);

        Coroutine Begin(IEnumerator routine, string name)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, owner = this, name = name };
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in Engine.coroutines.Where(c => c.routine == routine).ToList()) c.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in Engine.coroutines.Where(c => c.owner == this && c.name == methodName).ToList()) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines.Where(c => c.owner == this).ToList()) c.Stop();
        }
    }

    public class YieldInstruction
    {
        internal virtual bool Ready => true;
    }

    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string name;
        internal bool done;
        internal object waiting;
        internal float resumeAt;
        internal void Stop() { done = true; Engine.coroutines.Remove(this); }
        internal override bool Ready => done;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone;
        public bool allowSceneActivation = true;
        internal override bool Ready => isDone;
    }

    // Runs the frame loop: Start, Update, OnRenderImage, then coroutines and the end of the frame.
    public static class Engine
    {
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool endOfFrame;
        // The thread that builds the scenes and runs the frames.
        internal static System.Threading.Thread mainThread;
        // True while the host builds a scene: Awake waits until EndBuild, as in a scene load.
        public static bool building;

        public static void EndBuild()
        {
            building = false;
            foreach (var b in GameObject.All.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()))
                b.Wake();
        }

        internal static void Call(object target, string method, params object[] args)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static IEnumerable<MonoBehaviour> Live() => GameObject.All.ToList().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(b => b.enabled && b.gameObject.activeInHierarchy);

        public static void Frame()
        {
            mainThread = System.Threading.Thread.CurrentThread;
            Time.Tick();
            SceneManagement.SceneManager.Activate();
            foreach (var b in Live().Where(b => !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            // Only Start, Update and OnRenderImage are sent. Unity also calls LateUpdate and
            // FixedUpdate, which never run here.
            foreach (var b in Live().Where(b => b.started).ToList()) Call(b, "Update");
            // Scripts beside any Camera get two new textures with nothing rendered, before
            // coroutines resume. Unity calls this after the camera has rendered.
            foreach (var b in Live().Where(b => b.GetComponent<Camera>() != null).ToList())
                Call(b, "OnRenderImage", new RenderTexture(), new RenderTexture());
            foreach (var c in coroutines.ToList())
                if (!c.done && !(c.waiting is WaitForEndOfFrame) && Due(c)) Step(c);
            endOfFrame = true;
            foreach (var c in coroutines.ToList())
                if (!c.done && c.waiting is WaitForEndOfFrame) Step(c);
            endOfFrame = false;
            Input.EndFrame();
        }

        static bool Due(Coroutine c)
        {
            if (c.waiting is WaitForSeconds) return Time.time >= c.resumeAt;
            if (c.waiting is YieldInstruction y) return y.Ready;
            return true;
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (c.done) return;
            if (!more) { c.Stop(); return; }
            c.waiting = c.routine.Current;
            if (c.waiting is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            if (c.waiting is WaitForEndOfFrame && endOfFrame) c.waiting = null;
        }

        // Ends the scene: its objects go and their coroutines stop.
        public static void Clear()
        {
            // Objects are dropped without OnDestroy and none survive. Unity calls OnDestroy and
            // keeps objects marked DontDestroyOnLoad.
            foreach (var c in coroutines.ToList()) c.Stop();
            GameObject.All.Clear();
        }
    }

    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public static float time, deltaTime;
        public static float fixedDeltaTime = 0.02f;
        internal static void Tick()
        {
            // This is unscaled real time since the clock started, read once per frame. Unity's
            // Time.time follows Time.timeScale, which does not exist here.
            float now = (float)clock.Elapsed.TotalSeconds;
            deltaTime = now - time;
            time = now;
        }
    }

    public enum KeyCode { None, Escape }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static DeviceOrientation deviceOrientation = DeviceOrientation.Portrait;
        public static bool down, held, up;
        public static KeyCode key;
        /// <summary>
        /// Only button 0 and the Fire1 button respond here, and any other button gives false.
        /// </summary>
        public static bool GetMouseButtonDown(int b) => b == 0 && down;
        public static bool GetMouseButton(int b) => b == 0 && held;
        public static bool GetMouseButtonUp(int b) => b == 0 && up;
        public static bool GetButtonDown(string n) => n == "Fire1" && down;
        public static bool GetButton(string n) => n == "Fire1" && held;
        public static bool GetButtonUp(string n) => n == "Fire1" && up;
        public static bool GetKeyDown(KeyCode k) => key == k;
        internal static void EndFrame() { down = up = false; key = KeyCode.None; }
    }

    public static class Screen
    {
        static int w = 1080, h = 1920;
        // Read on the main thread only, as in Unity; elsewhere it throws.
        public static int width { get => OnMainThread(w, "get_width"); set => w = value; }
        public static int height { get => OnMainThread(h, "get_height"); set => h = value; }
        static int OnMainThread(int value, string name) => Engine.mainThread == null || Engine.mainThread == System.Threading.Thread.CurrentThread
            ? value : throw new UnityException(name + " can only be called from the main thread.");
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait, autorotateToPortraitUpsideDown;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class Application
    {
        public static string persistentDataPath, temporaryCachePath;
        /// <summary>
        /// Fixed to false, whereas Unity reports true when running in the Editor.
        /// </summary>
        public static bool isEditor => false;
        /// <summary>
        /// Prints the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() => $"({x:0.###}, {y:0.###})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3();
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scenes the host registered, by build index.
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static AsyncOperation pending;
        static int pendingIndex;

        public static AsyncOperation LoadSceneAsync(int index)
        {
            pendingIndex = index;
            return pending = new AsyncOperation { allowSceneActivation = true };
        }

        internal static void Activate()
        {
            if (pending == null || !pending.allowSceneActivation) return;
            var op = pending;
            pending = null;
            Engine.Clear();
            // The whole scene is built at the start of the next frame and the operation completes
            // there at once. An index missing from scenes throws KeyNotFoundException here.
            scenes[pendingIndex]();
            op.isDone = true;
        }
    }
}
