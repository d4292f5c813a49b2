// Stand-in for the Unity engine's platform services and plain components: time, input fed by the host,
// the phone (Android, 1080 x 1920), the log, cameras, colliders, PlayerPrefs kept in a text file, and
// Resources read from JSON beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 1 / 60f;

        public static float fixedDeltaTime => 0.02f;

        public static float time => Runtime.frame * deltaTime;
    }

    public enum KeyCode { None, Escape, G }

    /// <summary>The host feeds the input; a key or button is down or up for one frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static bool pressed;
        private static bool held;
        private static bool released;

        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        public static bool GetMouseButtonDown(int button) => pressed;

        public static bool GetMouseButton(int button) => held;

        public static bool GetMouseButtonUp(int button) => released;

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        public static void PressKey(KeyCode key) => down.Add(key);

        public static void Press(Vector3 position)
        {
            mousePosition = position;
            pressed = held = true;
        }

        public static void Release()
        {
            held = false;
            released = true;
        }

        public static void SetAxes(float horizontal, float vertical)
        {
            axes["Horizontal"] = horizontal;
            axes["Vertical"] = vertical;
        }

        /// <summary>A new run of the program starts with no touch, keys or axes.</summary>
        internal static void Reset()
        {
            held = false;
            axes.Clear();
            EndFrame();
            EndFrame();
        }

        internal static void EndFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            pressed = released = false;
        }
    }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static string productName => typeof(Application).Assembly.GetName().Name;

        /// <summary>Set by Quit; the host ends the program when the frame is over.</summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit() => quitRequested = true;
    }

    public static class Screen
    {
        public static int width => 1080;

        public static int height => 1920;
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    /// <summary>The phone's log, written to stderr.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank placeholder image of the screen's size under the given name.</summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            int width = Screen.width * superSize;
            int height = Screen.height * superSize;
            using (FileStream file = File.Create(filename))
            {
                new ImageWriter().WritePng(new byte[width * height], width, height, ColorComponents.Grey, file);
            }
            Debug.Log("ScreenCapture: " + filename);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(camera => camera.tag == "MainCamera");

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

        /// <summary>Plain: one pixel a unit, the camera's position at the screen's centre.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, d.z);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public void Play() => Debug.Log("AudioSource.Play: " + name);
    }

    /// <summary>Every collider is an axis-aligned box: position ± size/2.</summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class CapsuleCollider : Collider
    {
    }

    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }
    }

    public class Rigidbody : Component
    {
    }

    public class Animator : Behaviour
    {
    }

    /// <summary>Kept in a plain text file that the host names, one "type key=value" a line.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string file;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static void SetFloat(string key, float value) => values[key] = value;

        public static void SetString(string key, string value) => values[key] = value;

        public static void DeleteKey(string key) => values.Remove(key);

        public static void Load(string path)
        {
            file = path;
            values.Clear();
            foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                int space = line.IndexOf(' ');
                int equals = line.IndexOf('=');
                if (space > 0 && equals > space)
                {
                    string type = line.Substring(0, space);
                    string value = line.Substring(equals + 1);
                    values[line.Substring(space + 1, equals - space - 1)] = type == "int" ? int.Parse(value) : type == "float" ? float.Parse(value) : (object)value;
                }
            }
        }

        public static void Save()
        {
            if (file != null)
            {
                File.WriteAllLines(file, values.Select(p => (p.Value is int ? "int " : p.Value is float ? "float " : "string ") + p.Key + "=" + p.Value));
            }
        }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.json, beside the program, into a new T (its public fields).</summary>
        public static T Load<T>(string path) where T : ScriptableObject
        {
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json"));
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } });
        }
    }
}
