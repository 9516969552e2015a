// Stand-in for the Unity engine: scenes, input, camera, audio, assets, logging, settings, JSON,
// web requests and screenshots, plain and working, with nothing rendered or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WaitForEndOfFrame { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute, isPlaying;
        public float pitch = 1;
        public AudioClip clip;
        /// <summary>
        /// isPlaying stays true once Play is called, unlike Unity, where it turns false when the
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }
    public class SpriteRenderer : Behaviour { public Color color = Color.white; }
    public class TrailRenderer : Behaviour { }

    public class Camera : Behaviour
    {
        public int pixelWidth = 1920, pixelHeight = 1080;
        /// <summary>
        /// Any Camera found counts as main here, while Unity's Camera.main is the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
    }

    public enum KeyCode { None, K }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host sets the axes, the keys pressed this frame and the touches.</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Touch[] touches = new Touch[0];
        /// <summary>
        /// An axis that was never set reads 0 here, unlike Unity, which throws for an axis not set
        /// up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Application
    {
        /// <summary>Holds Player.log, the settings and the screenshots.</summary>
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
        /// <summary>
        /// Only prints the address, where Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message);
        public static void LogError(object message) => Write("Error: " + message);
        static void Write(object message)
        {
            Directory.CreateDirectory(Application.dataPath);
            File.AppendAllText(Path.Combine(Application.dataPath, "Player.log"), message + Environment.NewLine);
        }
    }

    /// <summary>Kept as key=value lines in a file, written at once.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.dataPath, "PlayerPrefs.txt");
        static Dictionary<string, int> Read() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Application.dataPath);
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>Fills public fields only; properties are left alone.</summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            using (var document = JsonDocument.Parse(json)) return (T)Read(document.RootElement, typeof(T));
        }
        static object Read(JsonElement element, Type type)
        {
            if (type == typeof(string)) return element.GetString();
            if (type.IsPrimitive) return Convert.ChangeType(element.GetDouble(), type);
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in element.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
                return list;
            }
            var result = Activator.CreateInstance(type);
            // Private fields marked SerializeField are skipped, though Unity's JsonUtility fills
            // them.
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (element.TryGetProperty(field.Name, out var value)) field.SetValue(result, Read(value, field.FieldType));
            return result;
        }
    }

    /// <summary>A real HTTP GET; HttpClient takes the proxy from HTTP_PROXY.</summary>
    public class WWW
    {
        readonly Task request;
        public WWW(string url) { request = Get(url); }
        public bool isDone => request.IsCompleted;
        public string error { get; private set; }
        public string text { get; private set; }
        async Task Get(string url)
        {
            try
            {
                using (var client = new HttpClient())
                using (var response = await client.GetAsync(url))
                {
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.Message; }
        }
    }

    /// <summary>Nothing is rendered: the file is a blank 1x1 PNG, whatever the supersize.</summary>
    public static class ScreenCapture
    {
        static readonly byte[] blankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
        public static void CaptureScreenshot(string filename, int superSize)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filename));
            // The file exists as soon as this returns, while Unity writes it after the frame has
            // rendered.
            File.WriteAllBytes(filename, blankPng);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene { public string name; public int buildIndex; }

    /// <summary>A load takes place at the start of the next frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            LoadScene(Player.scenes.FindIndex(s => s.name == sceneName), mode);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Player.scenes.Count) Debug.LogError("Scene " + sceneBuildIndex + " is not in the build");
            else Player.pendingLoads.Add((sceneBuildIndex, mode));
        }
        public static Scene GetActiveScene() => Player.activeScene;
    }
}
