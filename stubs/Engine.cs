// Stand-in for Unity (not Unity itself): time, input, camera, rendering and audio values, debug,
// application, JSON and scenes. Nothing is drawn, heard or animated.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        internal static int frameCount;
        public static float timeScale = 1;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
    }

    public enum KeyCode
    {
        UpArrow,
        DownArrow
    }

    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>(), next = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; internal set; }

        internal static void Next()
        {
            last = held;
            held = new HashSet<string>(next);
        }

        static string Name(KeyCode key) => key == KeyCode.UpArrow ? "up" : "down";
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKey(KeyCode key) => GetKey(Name(key));
        public static bool GetKeyDown(string name) => held.Contains(name) && !last.Contains(name);
        public static bool GetButton(string name) => GetKey(name);
        public static bool GetButtonDown(string name) => GetKeyDown(name);
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum CursorLockMode
    {
        None
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public class Camera : Behaviour
    {
        const float orthographicSize = 5;
        internal float targetScale = 1;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in Host.Live<Camera>())
                {
                    if (camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float w = Screen.width * targetScale, h = Screen.height * targetScale;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x / w - 0.5f) * 2 * orthographicSize * w / h, p.y + (position.y / h - 0.5f) * 2 * orthographicSize, p.z + position.z);
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetInteger(string name, int value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = true;
        public bool GetBool(string name) => values.TryGetValue(name, out object v) && (bool)v;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Sprite : Object
    {
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static Shader Find(string name) => Host.shaders.TryGetValue(name, out Shader shader) ? shader : null;

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
            {
                ids[name] = id = ids.Count + 1;
            }
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Material(Shader shader)
        {
        }

        public void SetFloat(int id, float value) => floats[id] = value;
        public float GetFloat(int id) => floats.TryGetValue(id, out float v) ? v : 0;
    }

    public class Renderer : Behaviour
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Vector2 size = new Vector2(1, 1);
        public Color color = Color.white;
        public string sortingLayerName = "Default";
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] List<Vector3> positions = new List<Vector3>();

        public int positionCount
        {
            get => positions.Count;
            set
            {
                while (positions.Count < value)
                {
                    positions.Add(Vector3.zero);
                }
                positions.RemoveRange(value, positions.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positionCount)
            {
                positionCount = index + 1;
            }
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) => positions[index];
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0)
        {
        }
        public static void DrawRay(Vector3 start, Vector3 direction, Color color = default, float duration = 0)
        {
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }

        public static void Quit() => Host.Quit = true;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) => Host.Snapshot = this;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;
        public static Scene GetActiveScene() => Host.activeScene;
    }
}
