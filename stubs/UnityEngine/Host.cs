// The host's controls, not Unity's: what the engine does for a game that it runs (the frame loop,
// resetting, registering resources and scenes, input), here done by the start and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        internal static readonly List<Action> posted = new List<Action>();
        internal static string loadRequest;
        internal static string activeScene = "";
        internal static int frame;
        static double fixedTime;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown, mouseUp, mouseHeld;
        internal static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        /// <summary>Scene names by build index.</summary>
        public static readonly List<string> buildOrder = new List<string>();
        /// <summary>Layer names by index, as the project's settings give them.</summary>
        public static readonly string[] layers = new string[32];
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 acceleration, mousePosition;
        /// <summary>Whether the pointer is over the UI, for EventSystem.IsPointerOverGameObject.</summary>
        public static bool pointerOverUI;
        /// <summary>Errors and exceptions logged, which Unity would show in its console.</summary>
        public static readonly List<string> errors = new List<string>();
        public static readonly List<string> openedUrls = new List<string>();
        public static bool quit;
        /// <summary>Raised after a reset, for the plug-ins' own records.</summary>
        public static event Action Resetting;

        static Host() { Reset(); }

        /// <summary>The platform that the game runs on; never an editor.</summary>
        public static RuntimePlatform Platform
        {
            get { return platform; }
            set
            {
                if (value == RuntimePlatform.WindowsEditor || value == RuntimePlatform.OSXEditor)
                    throw new ArgumentException("the stand-in never runs in the editor");
                platform = value;
            }
        }

        /// <summary>Destroys every object and forgets all state, as a fresh start of the game.</summary>
        public static void Reset()
        {
            foreach (var root in roots.ToList()) Life.Destroy(root);
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            assets.Clear(); loading.Clear(); posted.Clear(); buildOrder.Clear(); axes.Clear(); keysDown.Clear();
            errors.Clear(); openedUrls.Clear(); PlayerPrefs.values.Clear();
            loadRequest = null; activeScene = ""; frame = 0; fixedTime = 0; quit = false; pointerOverUI = false;
            mouseDown = mouseUp = mouseHeld = false;
            acceleration = mousePosition = Vector3.zero;
            platform = RuntimePlatform.LinuxPlayer;
            Time.now = 0; Time.deltaTime = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
            Array.Clear(layers, 0, layers.Length);
            layers[0] = "Default"; layers[1] = "TransparentFX"; layers[2] = "Ignore Raycast"; layers[4] = "Water"; layers[5] = "UI";
            // The fixed seed gives the same random sequence after every reset; Unity seeds its
            // generator differently on each launch.
            Random.InitState(0);
            Physics2D.Reset(); Physics.Reset(); SceneManager.Reset();
            Purchasing.UnityPurchasing.pays = false;
            Resetting?.Invoke();
        }

        /// <summary>Lets the store stand-in pay for the next purchases: a test's own call only.</summary>
        public static void StorePays() { Purchasing.UnityPurchasing.pays = true; }

        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject go) { go.asset = true; roots.Remove(go); }
        }

        /// <summary>A new prefab under that resource path: in no scene, woken only when instantiated.</summary>
        public static GameObject Asset(string path)
        {
            var go = new GameObject(path.Split('/').Last());
            Register(path, go);
            return go;
        }

        public static Sprite NewSprite(string name, float width, float height)
        {
            return new Sprite { name = name, size = new Vector2(width, height) };
        }

        public static AudioClip NewClip(string name) { return new AudioClip { name = name }; }

        public static IReadOnlyList<string> Played(AudioSource source) { return source.played; }

        public static void SetAnimatorState(Animator animator, string state) { animator.state = state; }

        public static void Press(KeyCode key) { keysDown.Add(key); }
        public static void PressMouse(Vector3 position) { mousePosition = position; mouseDown = mouseHeld = true; }
        public static void ReleaseMouse(Vector3 position) { mousePosition = position; mouseUp = true; mouseHeld = false; }
        /// <summary>A tap: the button goes down and up in the next frame.</summary>
        public static void Click(Vector3 position) { mousePosition = position; mouseDown = mouseUp = true; }

        /// <summary>Plays game time in frames of 1/60 s.</summary>
        public static void Run(float seconds) { RunUntil(() => false, seconds); }

        /// <summary>Plays frames until the condition holds; false if it still fails after that long.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        public static void Frame()
        {
            frame++;
            // Every frame lasts exactly 1/60 s of scaled time, whereas Unity's deltaTime follows
            // the real length of each frame.
            float delta = 1f / 60 * Time.timeScale;
            Time.deltaTime = delta;
            Time.now += delta;
            var answers = posted.ToList();
            posted.Clear();
            foreach (var answer in answers) Life.Run(() => { answer(); return null; });
            Each(null);
            while (fixedTime + Time.fixedDeltaTime <= Time.now + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Physics.Step(Time.fixedDeltaTime);
                foreach (var c in coroutines.Where(c => c.waiting is WaitForFixedUpdate).ToList()) Advance(c);
            }
            Time.deltaTime = delta;
            Each("Update");
            foreach (var c in coroutines.ToList())
                if (coroutines.Contains(c) && Ready(c)) Advance(c);
            foreach (var i in invokes.ToList())
            {
                if (!invokes.Contains(i) || i.due > Time.now + 1e-6) continue;
                if (i.rate < 0) invokes.Remove(i); else i.due += Math.Max(i.rate, 1e-4f);
                if (!i.owner) continue;
                var m = Life.Method(i.owner.GetType(), i.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Life.Run(() => m.Invoke(i.owner, null));
            }
            Each("LateUpdate");
            while (pendingDestroy.Count > 0)
            {
                var doomed = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var o in doomed) Life.Destroy(o);
            }
            LoadScene();
            keysDown.Clear();
            mouseDown = mouseUp = false;
        }

        // Starts new behaviours, then sends the message to each live one.
        static void Each(string message)
        {
            foreach (var b in behaviours.ToList())
            {
                if (!b.live) continue;
                if (!b.started) { b.started = true; Life.Call(b, "Start"); }
                if (message != null && b.live) Life.Call(b, message);
            }
        }

        static void LoadScene()
        {
            // A load finishes at the end of the frame that picks it up, with no progress in
            // between; Unity spreads asynchronous loads over several frames.
            string scene = loadRequest ?? loading.FirstOrDefault(op => op.allowSceneActivation)?.scene;
            if (scene == null) return;
            foreach (var op in loading) op.isDone = op.scene == scene && op.allowSceneActivation;
            loadRequest = null;
            loading.Clear();
            // With no build order registered, any scene name loads; Unity refuses every scene that
            // is missing from the build settings.
            if (buildOrder.Count > 0 && !buildOrder.Contains(scene))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var root in roots.Where(r => !r.keep).ToList()) Life.Destroy(root);
            activeScene = scene;
            Life.Run(() => { SceneManager.Loaded(SceneManager.GetActiveScene()); return null; });
        }

        internal static void Post(Action answer) { posted.Add(answer); }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waiting)
            {
                case null: return frame >= c.resumeFrame;
                case WaitForSeconds _: return Time.now + 1e-6 >= c.resumeAt;
                case WaitForFixedUpdate _: return false;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                // Any other yielded value resumes on the first pass that checks it, which can be
                // the frame it was yielded in; Unity waits one frame for such a value.
                default: return true;
            }
        }

        static void Advance(Coroutine c)
        {
            while (true)
            {
                if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
                var top = c.stack.Peek();
                bool more = false;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.stack.Clear(); continue; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waiting = y;
                c.resumeFrame = frame + 1;
                if (y is WaitForSeconds w) c.resumeAt = Time.now + w.seconds;
                return;
            }
        }
    }
}
