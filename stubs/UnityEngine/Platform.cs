// Stand-in for the Unity engine API (Time, Input, Screen, Application, Debug, Resources): a plain replacement written from the game's callers; the host sets what the device would.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        // A fixed step: every frame is 0.02 s of game time.
        public static float deltaTime => Engine.step;
        public static float fixedDeltaTime => Engine.step;
        public static float time => (float)Engine.time;
        public static int frameCount => Engine.frame;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3];
        static Touch[] s_Touches = new Touch[0];

        // Set by the host (screen pixels, origin bottom left).
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) => button >= 0 && button < 3 && s_Held[button];
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && s_Down[button];
        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && s_Up[button];

        public static Touch[] touches => (Touch[])s_Touches.Clone();
        public static int touchCount => s_Touches.Length;

        // Host API: the button's Down/Up edge holds for the next frame.
        public static void SetMouseButton(int button, bool down)
        {
            if (s_Held[button] == down) return;
            s_Held[button] = down;
            if (down) s_Down[button] = true; else s_Up[button] = true;
        }

        // Host API: the touches hold for the next frame.
        public static void SetTouches(Touch[] t) => s_Touches = t ?? new Touch[0];

        internal static void EndFrame()
        {
            Array.Clear(s_Down, 0, 3);
            Array.Clear(s_Up, 0, 3);
            s_Touches = new Touch[0];
        }

        internal static void ResetState()
        {
            EndFrame();
            Array.Clear(s_Held, 0, 3);
            mousePosition = Vector3.zero;
        }
    }

    // Set by the host.
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 96;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
    }

    public static class Application
    {
        static string s_Persistent;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Always true here; in Unity this is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;

        // The game's Assets folder; set by the host.
        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string persistentDataPath
        {
            get
            {
                if (s_Persistent == null) s_Persistent = Path.Combine(Path.GetTempPath(), "unity-standin-persistent");
                Directory.CreateDirectory(s_Persistent);
                return s_Persistent;
            }
            set => s_Persistent = value;
        }

        // Host-readable: the last URL opened, and whether the game asked to quit.
        public static string lastOpenedUrl { get; set; }
        public static bool quitRequested { get; set; }

        public static void OpenURL(string url)
        {
            // Only records and logs the URL; Unity opens it in the device's browser.
            lastOpenedUrl = url;
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void ExternalEval(string script) => Debug.Log("Application.ExternalEval: " + script);

        /// <summary>
        /// Only raises the flag for the host to read; Unity's Application.Quit shuts the player
        /// down.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    // Each message is one line on the console, also raised to Debug.logged.
    public static class Debug
    {
        public static event Action<string> logged;

        static void Write(string line)
        {
            Console.Out.WriteLine(line);
            logged?.Invoke(line);
        }

        static string Str(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Write(Str(message));
        public static void LogWarning(object message) => Write("[Warning] " + Str(message));
        public static void LogError(object message) => Write("[Error] " + Str(message));

        public static void LogException(Exception exception)
        {
            string where = "";
            try
            {
                var m = new StackTrace(exception).GetFrame(0)?.GetMethod();
                if (m != null) where = " (at " + m.DeclaringType?.Name + "." + m.Name + ")";
            }
            catch (Exception) { }
            Write("[Error] " + exception.GetType().Name + ": " + exception.Message.Replace('\n', ' ') + where);
        }
    }

    public static class Resources
    {
        // Looks in Application.dataPath/Resources for a file whose name without extension is the path; null where none.
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            if (file == null) return null;
            string n = Path.GetFileNameWithoutExtension(file);
            string ext = Path.GetExtension(file).ToLowerInvariant();
            bool isText = ext == ".txt" || ext == ".json" || ext == ".xml" || ext == ".csv" || ext == ".bytes" || ext == ".html";
            Object o;
            // Image files give an empty texture of 0 by 0 pixels here, not the image's contents or
            // size; Unity loads the imported image.
            if (type == typeof(Sprite)) o = new Sprite { texture = new Texture2D(0, 0) { name = n } };
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(0, 0);
            else if (type == typeof(TextAsset) || (type == typeof(Object) && isText)) o = new TextAsset(File.ReadAllText(file));
            else if (type == typeof(Object)) o = new Texture2D(0, 0);
            else if (type == typeof(GameObject)) o = GameObject.Asset(n);
            else if (typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = n;
            return o;
        }

        static string FindFile(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string full = Path.Combine(Application.dataPath, "Resources", path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full), n = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(f) == n && !f.EndsWith(".meta")) return f;
            return null;
        }
    }
}
