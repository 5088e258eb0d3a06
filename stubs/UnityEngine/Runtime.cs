// Stand-in for Unity's runtime services (time, input, logging, application, resources, audio,
// scene loading, attributes), with only the members the game and the host call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> queuedDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> queuedUp = new HashSet<KeyCode>();
        private static bool mouseDown;
        private static bool queuedMouse;

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        /// <summary>
        /// Only button 0 is tracked, so any other button always reads false in this stub, unlike
        /// Unity, which reports each mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        internal static void Queue(KeyCode key, bool release)
        {
            (release ? queuedUp : queuedDown).Add(key);
        }

        internal static void QueueMouse()
        {
            queuedMouse = true;
        }

        internal static void BeginFrame()
        {
            down.UnionWith(queuedDown);
            up.UnionWith(queuedUp);
            mouseDown = queuedMouse;
            queuedDown.Clear();
            queuedUp.Clear();
            queuedMouse = false;
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            mouseDown = false;
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            LogError(exception);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer, WindowsPlayer, OSXPlayer, LinuxEditor, WindowsEditor, OSXEditor, Android, IPhonePlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// A writable static field in this stub, where Unity's is a read-only property; tests
        /// reassign it.
        /// </summary>
        public static string persistentDataPath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data");

        /// <summary>
        /// Prints the URL instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }

        public static event Action quitting;

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            quitting?.Invoke();
        }
    }

    public class Sprite : Object {}

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Loads a file under EngineHost.resourcesDirectory, path given without extension: a
        /// TextAsset holds its text, a Sprite stands for an image file. Null when absent.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(EngineHost.resourcesDirectory, path);
            string directory = Path.GetDirectoryName(full);
            string file = Directory.Exists(directory)
                ? Directory.GetFiles(directory, Path.GetFileName(full) + ".*").FirstOrDefault()
                : null;
            if (file == null)
            {
                return null;
            }
            // Any type other than TextAsset gets a Sprite, so loading an AudioClip yields null
            // here, unlike Unity, which loads the clip.
            Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset(File.ReadAllText(file)) : new Sprite();
            asset.name = Path.GetFileName(full);
            return asset as T;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }
    }

    public class AudioClip : Object {}

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Only sets the flag: no sound plays, and isPlaying stays true until Stop, whereas
            // Unity clears it when a non-looping clip ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        public static float value
        {
            get { return (float)generator.NextDouble(); }
        }

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute {}

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) {}
    }

    public class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) {}
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) {}
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is loaded at the end of the current frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return EngineHost.RequestLoad(sceneName);
        }
    }
}
