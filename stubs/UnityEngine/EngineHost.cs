// Stand-in for the Unity player loop, for the host program and tests: registers scene builders,
// loads scenes, runs frames on a fixed time step, calls Awake/Start/Update by name like Unity's
// messages, runs coroutines, and feeds typed input (keys, taps, button clicks).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator enumerator;
            public Coroutine handle = new Coroutine();
            public object waitFor;
            public int resumeFrame;
            public double resumeTime;
        }

        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static bool building;
        private static int frame;
        private static double time;
        private static string pendingScene;
        private static AsyncOperation pendingLoad;
        private static Action pendingClick;

        /// <summary>
        /// Simulated seconds per frame.
        /// </summary>
        public static float frameSeconds = 0.02f;

        /// <summary>
        /// Folder that Resources.Load reads: the Resources folder beside the program.
        /// </summary>
        public static string resourcesDirectory = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static string activeScene { get; private set; }

        public static event Action<string> SceneLoaded;

        /// <summary>
        /// Live objects of the current scene, in creation order.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects
        {
            get { return objects; }
        }

        public static void RegisterScene(string name, Action builder)
        {
            builders[name] = builder;
        }

        /// <summary>
        /// Destroys every object of the current scene (and their coroutines), builds the named one,
        /// then calls Awake and Start on its active behaviours.
        /// </summary>
        public static void LoadScene(string name)
        {
            // Old objects are dropped without any OnDisable or OnDestroy message, which Unity
            // sends when a scene unloads.
            objects.Clear();
            routines.Clear();
            activeScene = name;
            building = true;
            try
            {
                builders[name]();
            }
            finally
            {
                building = false;
            }
            SceneLoaded?.Invoke(name);
            foreach (GameObject gameObject in objects.ToList())
            {
                if (gameObject.activeInHierarchy)
                {
                    gameObject.components.ToList().ForEach(Awake);
                }
            }
            RunStarts();
        }

        /// <summary>
        /// Runs one frame: input, pending click, Start, Update, coroutines, then any scene load.
        /// </summary>
        public static void Step()
        {
            frame++;
            // Time moves by a fixed frameSeconds each frame, however much real time passes, while
            // in Unity deltaTime is the measured frame time.
            time += frameSeconds;
            Time.time = (float)time;
            Time.deltaTime = frameSeconds;
            Input.BeginFrame();
            Action click = pendingClick;
            pendingClick = null;
            Guard(click);
            RunStarts();
            // Only Update is sent; FixedUpdate and LateUpdate, which Unity also sends each frame,
            // are never called.
            foreach (MonoBehaviour behaviour in Behaviours().ToList())
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Routine routine in routines.ToList())
            {
                // A routine keeps running when its owner's object is inactive; Unity stops a
                // behaviour's coroutines when its object is deactivated.
                if (routines.Contains(routine) && Ready(routine))
                {
                    Advance(routine);
                }
            }
            Input.EndFrame();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
                pendingLoad.isDone = true;
            }
        }

        public static void Wait(float seconds)
        {
            double end = time + seconds - frameSeconds / 2;
            while (time < end)
            {
                Step();
            }
        }

        /// <summary>
        /// The key is down for one frame and up the next.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            KeyDown(key);
            KeyUp(key);
        }

        public static void KeyDown(KeyCode key)
        {
            Input.Queue(key, false);
            Step();
        }

        public static void KeyUp(KeyCode key)
        {
            Input.Queue(key, true);
            Step();
        }

        /// <summary>
        /// A mouse press on no button, for one frame.
        /// </summary>
        public static void Tap()
        {
            Input.QueueMouse();
            Step();
        }

        /// <summary>
        /// A mouse press on the named button, then its onClick on the next frame (as on release),
        /// when the button is active and interactable. Returns false when there is no such button.
        /// </summary>
        public static bool Click(string name)
        {
            UI.Button button = FindButton(name);
            if (button == null)
            {
                return false;
            }
            Tap();
            pendingClick = button.onClick.Invoke;
            Step();
            return true;
        }

        public static UI.Button FindButton(string name)
        {
            return objects.Where(o => o.name == name && o.activeInHierarchy)
                .Select(o => o.GetComponent<UI.Button>())
                .FirstOrDefault(b => b != null && b.enabled && b.interactable);
        }

        internal static void Register(GameObject gameObject)
        {
            objects.Add(gameObject);
        }

        internal static void AwakeTree(GameObject gameObject)
        {
            if (building)
            {
                return;
            }
            gameObject.components.ToList().ForEach(Awake);
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                GameObject child = gameObject.transform.GetChild(i).gameObject;
                if (child.activeSelf)
                {
                    AwakeTree(child);
                }
            }
        }

        internal static void Awake(Component component)
        {
            if (!building && component is MonoBehaviour behaviour && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        internal static AsyncOperation RequestLoad(string name)
        {
            pendingScene = name;
            pendingLoad = new AsyncOperation();
            return pendingLoad;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator enumerator)
        {
            var routine = new Routine { owner = owner, enumerator = enumerator };
            routines.Add(routine);
            Advance(routine);
            return routine.handle;
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>();
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour behaviour in Behaviours().ToList())
            {
                if (behaviour.awoken && !behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        private static bool Ready(Routine routine)
        {
            switch (routine.waitFor)
            {
                case Coroutine coroutine:
                    return coroutine.done;
                case AsyncOperation operation:
                    return operation.isDone;
                case WaitWhile waitWhile:
                    return !waitWhile.predicate();
                case WaitForSeconds _:
                    return time >= routine.resumeTime - 1e-6;
                default:
                    // WaitForEndOfFrame and WaitForFixedUpdate fall here like null and resume next
                    // frame; Unity resumes WaitForEndOfFrame at the end of the current frame.
                    return frame >= routine.resumeFrame;
            }
        }

        /// <summary>
        /// Runs the routine until it yields something that is not yet done. An exception is
        /// logged and ends the routine; whatever waits on it keeps waiting, as in Unity.
        /// </summary>
        private static void Advance(Routine routine)
        {
            while (true)
            {
                try
                {
                    if (!routine.enumerator.MoveNext())
                    {
                        Finish(routine);
                        return;
                    }
                }
                catch (Exception exception)
                {
                    routines.Remove(routine);
                    Debug.LogException(exception);
                    return;
                }

                object current = routine.enumerator.Current;
                if (current is IEnumerator nested)
                {
                    current = StartCoroutine(routine.owner, nested);
                }
                routine.waitFor = current;
                routine.resumeFrame = frame + 1;
                if (current is WaitForSeconds wait)
                {
                    routine.resumeTime = time + wait.seconds;
                }
                if (!(current is Coroutine || current is WaitWhile || current is AsyncOperation) || !Ready(routine))
                {
                    return;
                }
            }
        }

        private static void Finish(Routine routine)
        {
            routines.Remove(routine);
            routine.handle.done = true;
            foreach (Routine waiting in routines.Where(r => r.waitFor == routine.handle).ToList())
            {
                Advance(waiting);
            }
        }

        private static void Send(MonoBehaviour behaviour, string message)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, flags, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            if (method != null)
            {
                // The return value is dropped, so a Start or Awake declared as IEnumerator never
                // runs its body; Unity runs an IEnumerator Start as a coroutine.
                Guard(() => method.Invoke(behaviour, null));
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }
    }
}
