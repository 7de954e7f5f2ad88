// Stand-in for the engine's static services: Time, Input (set by the host), Screen, Application,
// Resources, PlayerPrefs (a file under GAME_DATA), Debug and Handheld (printed), and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Static engine services whose state a host drives frame by frame. EndFrame drops fingers
    /// lifted during the frame, turns the remaining touches stationary with zero delta, and clears
    /// the one-frame Down and Up sets, so a lifted touch shows Ended for exactly one frame. The
    /// Reset methods zero Time, clear Input's touches, keys and button flags, and drop the cached
    /// PlayerPrefs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime, smoothDeltaTime, time, timeScale = 1;
        /// <summary>
        /// Fixed at 0.02 in this stub, unlike Unity, where fixedDeltaTime can be set.
        /// </summary>
        public static readonly float fixedDeltaTime = 0.02f;
        public static int frameCount;
        internal static void Reset() { deltaTime = smoothDeltaTime = time = 0; timeScale = 1; frameCount = 0; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode { None, A, S, Space, Return, Escape, UpArrow, DownArrow, RightArrow, LeftArrow }

    /// <summary>Input as the host sets it; the Down and Up variants last one frame.</summary>
    public static class Input
    {
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, mouseUp, releaseMouse;
        public static Vector3 mousePosition;

        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        /// <summary>
        /// Only button 0 is tracked in this stub, so buttons 1 and 2 always give false here; Unity
        /// also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool anyKeyDown { get { return down.Count > 0 || mouseDown; } }

        /// <summary>Puts a finger down, or moves one that is down.</summary>
        public static void SetTouch(int id, float x, float y)
        {
            int i = touchList.FindIndex(t => t.fingerId == id);
            Vector2 p = new Vector2(x, y);
            if (i < 0) touchList.Add(new Touch { fingerId = id, position = p, phase = TouchPhase.Began });
            else touchList[i] = new Touch { fingerId = id, position = p, deltaPosition = p - touchList[i].position, phase = touchList[i].phase == TouchPhase.Began ? TouchPhase.Began : TouchPhase.Moved };
        }
        public static void Lift(int id)
        {
            int i = touchList.FindIndex(t => t.fingerId == id);
            if (i >= 0) touchList[i] = new Touch { fingerId = id, position = touchList[i].position, phase = TouchPhase.Ended };
        }
        /// <summary>The button goes down this frame and up the next.</summary>
        public static void Click(float x, float y) { mousePosition = new Vector3(x, y, 0); mouseHeld = mouseDown = true; releaseMouse = true; }
        public static void PressKey(KeyCode key) { if (held.Add(key)) down.Add(key); }
        public static void ReleaseKey(KeyCode key) { if (held.Remove(key)) up.Add(key); }

        internal static void EndFrame()
        {
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++)
            {
                Touch t = touchList[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = new Vector2(0, 0);
                touchList[i] = t;
            }
            down.Clear(); up.Clear();
            mouseDown = mouseUp = false;
            if (releaseMouse) { releaseMouse = false; mouseHeld = false; mouseUp = true; }
        }
        internal static void Reset() { touchList.Clear(); held.Clear(); down.Clear(); up.Clear(); mouseHeld = mouseDown = mouseUp = releaseMouse = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size in this stub; Unity reports the real screen or window size.
        /// </summary>
        public static int width = 1136, height = 640;
    }

    public static class Application
    {
        public static readonly bool isEditor = false;
        public static int targetFrameRate;
        public static void LoadLevel(string name) { Engine.LoadScene(name); }
        /// <summary>The folder named by GAME_DATA, by default data/ under the current folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "data");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>An asset the host registered, else Resources/path.* beside the program as text.</summary>
        public static Object Load(string path)
        {
            Object asset = Engine.LoadAsset(path);
            if (asset != null) return asset;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
        /// <summary>
        /// Empty in this stub, unlike Unity, which frees unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>Whole numbers kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string file;

        static Dictionary<string, int> Values()
        {
            string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (values == null || path != file)
            {
                file = path;
                values = new Dictionary<string, int>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1), CultureInfo.InvariantCulture);
                    }
            }
            return values;
        }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Values().TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }
        internal static void Reset() { values = null; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Handheld
    {
        /// <summary>
        /// Prints a line instead of vibrating the device as Unity does.
        /// </summary>
        public static void Vibrate() { Console.WriteLine("[device] vibrates"); }
    }
}
