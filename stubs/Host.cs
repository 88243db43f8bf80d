// Plain stand-in for the engine's player loop: it keeps the scene, runs frames and delivers input,
// so that the game's scripts build and run without the engine. Used by the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        sealed class Prefab
        {
            public Func<GameObject> build;
            public GameObject template;
        }

        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, double time)> pendingDestroys = new List<(Object target, double time)>();
        static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        static readonly Dictionary<string, Prefab> prefabs = new Dictionary<string, Prefab>(StringComparer.OrdinalIgnoreCase);
        static int deferDepth;
        static int templateDepth;
        static bool inFrame;
        static bool endOfFrameStarted;
        static string persistentDataPath;

        // Folder the Resources calls read from.
        public static string ResourcesPath { get; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        // Folder of Application.persistentDataPath (and of the PlayerPrefs file); created on demand.
        public static string PersistentDataPath
        {
            get
            {
                string path = persistentDataPath;
                if (path == null)
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "TapRpg");
                }
                Directory.CreateDirectory(path);
                return path;
            }
            set
            {
                // Unlike Unity's read-only Application.persistentDataPath, this folder can be set,
                // and setting it reloads PlayerPrefs from the new place.
                persistentDataPath = value;
                PlayerPrefs.Reload();
            }
        }

        // Lines written by Debug.Log and LogError ("Error: ").
        public static readonly List<string> Logs = new List<string>();

        // The last address given to Application.OpenURL.
        public static string OpenedUrl { get; set; }

        // Set by Application.Quit.
        public static bool QuitRequested { get; set; }

        // Resources.Load(resourcesPath) returns a template built once by build (kept out of the scene);
        // Instantiate of it calls build again.
        public static void RegisterPrefab(string resourcesPath, Func<GameObject> build)
        {
            Prefab p = new Prefab();
            p.build = build;
            prefabs[NormalizePath(resourcesPath)] = p;
        }

        // Runs build; Awake and OnEnable of what it creates wait until it returns, then run in creation order.
        public static void LoadScene(Action build)
        {
            BeginDeferred();
            try
            {
                build();
            }
            finally
            {
                EndDeferred();
            }
        }

        // One frame of 1/45 s of game time.
        public static void Frame()
        {
            inFrame = true;
            endOfFrameStarted = false;
            try
            {
                GameObject[] objects = scene.ToArray();
                foreach (GameObject go in objects)
                {
                    foreach (MonoBehaviour b in Behaviours(go))
                    {
                        if (b.awoken && !b.started && b.enabled && !b.destroyed && go.activeInHierarchy)
                        {
                            b.started = true;
                            b.Send("Start");
                        }
                    }
                }
                // Each frame sends only Start and Update; FixedUpdate and LateUpdate, which Unity
                // also sends, are never sent here.
                SendToStarted(objects, "Update");
                RunCoroutines(false);
                // In Unity, physics steps before Update, but here bodies move after Update and
                // after the first coroutine pass, by one whole frame's deltaTime.
                foreach (GameObject go in scene.ToArray())
                {
                    foreach (Rigidbody2D body in go.components.OfType<Rigidbody2D>().ToArray())
                    {
                        if (body.inFlight && !body.destroyed && go.activeInHierarchy)
                        {
                            body.Step(Time.deltaTime);
                        }
                    }
                }
                endOfFrameStarted = true;
                RunCoroutines(true);
                RunDestroys();
            }
            finally
            {
                Input.Clear();
                Time.now += Time.deltaTime;
                Time.frames++;
                inFrame = false;
                endOfFrameStarted = false;
            }
        }

        public static void Run(float seconds)
        {
            int count = (int)Math.Ceiling(seconds / Time.Step - 1e-4);
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        // Input for the next frame only.
        public static void Touch(Vector2 position)
        {
            Input.AddTouch(position);
        }

        // Mouse button 0 (and KeyCode.Mouse0) pressed at position.
        public static void Click(Vector2 position)
        {
            Input.AddClick(position);
        }

        public static void Key(KeyCode key)
        {
            Input.AddKey(key);
        }

        // Destroys every scene object (those kept with DontDestroyOnLoad too), forgets built prefab
        // templates (the registry stays), saves PlayerPrefs, clears input and resets the clock.
        public static void UnloadScene()
        {
            foreach (GameObject go in scene.ToArray())
            {
                go.DestroyTree();
            }
            scene.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            deferred.Clear();
            deferDepth = 0;
            foreach (Prefab p in prefabs.Values)
            {
                p.template = null;
            }
            PlayerPrefs.Save();
            Input.Clear();
            Time.now = 0;
            Time.frames = 0;
            Time.timeScale = 1;
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (GameObject go in scene.ToArray())
            {
                foreach (MonoBehaviour b in Behaviours(go))
                {
                    if (b.awoken && !b.destroyed && go.activeInHierarchy)
                    {
                        b.Send(message, args);
                    }
                }
            }
        }

        static MonoBehaviour[] Behaviours(GameObject go)
        {
            return go.components.OfType<MonoBehaviour>().ToArray();
        }

        static void SendToStarted(GameObject[] objects, string message)
        {
            foreach (GameObject go in objects)
            {
                foreach (MonoBehaviour b in Behaviours(go))
                {
                    if (b.started && b.enabled && !b.destroyed && go.activeInHierarchy)
                    {
                        b.Send(message);
                    }
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.IsDue(endOfFrame))
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunDestroys()
        {
            while (true)
            {
                var due = pendingDestroys.FindAll(p => p.time <= Time.now + 1e-6);
                if (due.Count == 0)
                {
                    return;
                }
                pendingDestroys.RemoveAll(p => due.Contains(p));
                foreach (var p in due)
                {
                    Object.DestroyNow(p.target);
                }
            }
        }

        // Frame index at which a coroutine that yields now may resume.
        internal static int NextFrame { get { return inFrame ? Time.frames + 1 : Time.frames; } }
        internal static int EndOfFrame { get { return inFrame && endOfFrameStarted ? Time.frames + 1 : Time.frames; } }

        // Game time a wait starts from: between frames the clock counts as being at the end of the last frame.
        internal static double WaitStart { get { return inFrame ? Time.now : Time.now - Time.deltaTime; } }

        internal static GameObject[] SceneObjects()
        {
            return scene.ToArray();
        }

        internal static void Register(GameObject go)
        {
            if (templateDepth > 0)
            {
                go.isTemplate = true;
            }
            else
            {
                scene.Add(go);
            }
        }

        internal static void Unregister(GameObject go)
        {
            scene.Remove(go);
        }

        // Objects made by build are kept out of the scene: no messages, not found by FindObjectsOfType.
        internal static GameObject BuildDetached(Func<GameObject> build)
        {
            templateDepth++;
            try
            {
                return build();
            }
            finally
            {
                templateDepth--;
            }
        }

        internal static GameObject GetTemplate(string path)
        {
            Prefab p;
            if (!prefabs.TryGetValue(NormalizePath(path), out p))
            {
                return null;
            }
            if (p.template == null)
            {
                p.template = BuildDetached(p.build);
                p.template.prefabBuild = p.build;
            }
            return p.template;
        }

        internal static IEnumerable<string> PrefabPaths()
        {
            return prefabs.Keys;
        }

        internal static string NormalizePath(string path)
        {
            return path.Replace('\\', '/').Trim('/');
        }

        internal static void BeginDeferred()
        {
            deferDepth++;
        }

        internal static void EndDeferred()
        {
            deferDepth--;
            if (deferDepth > 0)
            {
                return;
            }
            deferDepth = 0;
            while (deferred.Count > 0)
            {
                MonoBehaviour b = deferred[0];
                deferred.RemoveAt(0);
                Refresh(b);
            }
        }

        // Sends Awake (once) and OnEnable to a behaviour whose object is active in the scene.
        internal static void Refresh(MonoBehaviour b)
        {
            GameObject go = b.gameObject;
            if (b.destroyed || go == null || go.isTemplate || !go.activeInHierarchy)
            {
                return;
            }
            if (deferDepth > 0)
            {
                if (!deferred.Contains(b))
                {
                    deferred.Add(b);
                }
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                b.Send("Awake");
            }
            if (b.enabled && !b.enableSent && !b.destroyed && go.activeInHierarchy)
            {
                b.enableSent = true;
                b.Send("OnEnable");
            }
        }

        // Called when go's activeInHierarchy changed; children that follow it get the same messages.
        internal static void Propagate(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && nowActive)
                {
                    Refresh(b);
                }
                else if (b != null)
                {
                    // Deactivation stops the behaviour's coroutines as Unity does, but OnDisable
                    // is never sent here. Only enableSent is cleared, so OnEnable comes again when
                    // the object turns active.
                    StopCoroutines(b);
                    b.enableSent = false;
                }
                else if (!nowActive && c is Rigidbody2D)
                {
                    ((Rigidbody2D)c).Stop();
                }
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    Propagate(child.gameObject, nowActive);
                }
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, owner))
                {
                    c.done = true;
                }
            }
        }

        internal static void ScheduleDestroy(Object target)
        {
            pendingDestroys.Add((target, WaitStart));
        }
    }
}
