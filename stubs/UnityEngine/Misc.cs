// Stand-in for the Unity engine: time, application, screen, quality, input, log, the asset and
// renderer types the project touches (no renderer, physics or audio engine: they keep what they are
// given), attributes, Game Center's local user and the Android Java bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-host", "persistent");
        public static string streamingAssetsPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-host", "StreamingAssets");
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        // No browser here: the host reads what was opened from Host.OpenedUrls.
        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
        // No renderer here: the request is recorded in Host.Screenshots.
        public static void CaptureScreenshot(string filename) { Host.Screenshots.Add(filename); }
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Width, height and full screen change at once here. In Unity the switch happens only
            // when the current frame is finished.
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
        }
        /// <summary>
        /// Every run starts at a fixed 1280 by 720 full screen, not at the display's own size.
        /// </summary>
        internal static void Reset() { SetResolution(1280, 720, true); sleepTimeout = SleepTimeout.SystemSetting; }
        static Screen() { Reset(); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        internal const int DefaultLevel = 5;
        private static int level = DefaultLevel;
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    // Reads what the host part set in Host (see Host.cs). Axis and button names must be set up: the
    // Input Manager's defaults or a name the host gave; another name throws, as in Unity.
    public static class Input
    {
        private static readonly string[] setUp = { "Horizontal", "Vertical", "Fire1", "Fire2", "Fire3", "Jump", "Mouse X", "Mouse Y", "Mouse ScrollWheel", "Submit", "Cancel" };
        private static string Check(string name)
        {
            if (Array.IndexOf(setUp, name) < 0 && !Host.Axes.ContainsKey(name) && !Host.Buttons.Contains(name) && !Host.ButtonsDown.Contains(name) && !Host.ButtonsUp.Contains(name))
                throw new ArgumentException("Input Axis " + name + " is not setup.");
            return name;
        }
        public static float GetAxis(string axisName) { return Host.Axes.TryGetValue(Check(axisName), out float v) ? v : 0; }
        public static bool GetButton(string buttonName) { return Host.Buttons.Contains(Check(buttonName)); }
        public static bool GetButtonDown(string buttonName) { return Host.ButtonsDown.Contains(Check(buttonName)); }
        public static bool GetButtonUp(string buttonName) { return Host.ButtonsUp.Contains(Check(buttonName)); }
        /// <summary>
        /// GetKey, GetKeyDown and GetKeyUp check no name here, so an unknown name just reads false.
        /// Unity throws an ArgumentException for a key name it does not know.
        /// </summary>
        public static bool GetKey(string name) { return Host.Keys.Contains(name); }
        public static bool GetKeyDown(string name) { return Host.KeysDown.Contains(name); }
        public static bool GetKeyUp(string name) { return Host.KeysUp.Contains(name); }
        public static int touchCount { get { return Host.Touches.Count; } }
        public static Touch GetTouch(int index) { return Host.Touches[index]; }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here. Unity returns null when no shader of that name is
        /// found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    // Keeps the values set on it; the getters are there for the host part to read them.
    public class Material : Object
    {
        private readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
        public void SetFloat(string name, float value) { props[name] = value; }
        public float GetFloat(string name) { return props.TryGetValue(name, out object v) ? (float)v : 0; }
        public void SetColor(string name, Color value) { props[name] = value; }
        public Color GetColor(string name) { return props.TryGetValue(name, out object v) ? (Color)v : default(Color); }
        public void SetTexture(string name, Texture value) { props[name] = value; }
        public Texture GetTexture(string name) { return props.TryGetValue(name, out object v) ? (Texture)v : null; }
    }

    public class Renderer : Component
    {
        private Material mat;
        // The renderer's own material, made on first use as Unity instantiates it.
        public Material material
        {
            // The instance is named after the game object here. Unity names it after the shared
            // material it copies.
            get { return mat ?? (mat = new Material(Shader.Find("Standard")) { name = name + " (Instance)" }); }
            set { mat = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        /// <summary>
        /// A new line here has no points, whereas a LineRenderer added in Unity starts with two.
        /// </summary>
        private Vector3[] points = new Vector3[0];
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;
        public int cullingMask = -1;
        public bool orthographic;
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f, farClipPlane = 1000;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float depth;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public bool useOcclusionCulling = true;
        public bool hdr;
        public Texture targetTexture;

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.scene)
                {
                    Camera c = go.tag == "MainCamera" ? go.GetComponent<Camera>() : null;
                    if (c != null && c.isActiveAndEnabled) return c;
                }
                return null;
            }
        }
    }

    public class Projector : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 2;
        public float nearClipPlane = 0.1f, farClipPlane = 100;
        public float aspectRatio = 1;
        public int ignoreLayers;
        public Material material;
    }

    public enum TextureWrapMode { Repeat, Clamp }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int anisoLevel { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are dropped, so this texture keeps no size or pixels, unlike Unity's
        /// Texture2D.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        /// <summary>
        /// Only the rect is kept. The texture and pivot are dropped, though Unity's sprite keeps
        /// them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { rect = rect }; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Channels and stream are ignored. Only the name and the length in seconds (samples
            // divided by frequency) are kept, whereas Unity's clip also reports its channels and
            // frequency.
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // No sound is made: a source is playing from Play until its clip's length has passed (or Stop),
    // for ever when it loops.
    public class AudioSource : Behaviour
    {
        private double startedAt = -1;
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public void Play() { startedAt = Host.clock; }
        public void Stop() { startedAt = -1; }
        public bool isPlaying
        {
            get { return startedAt >= 0 && clip != null && (loop || Host.clock - startedAt < clip.length); }
        }
    }

    public class Collider2D : Behaviour { }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }

    // No physics engine here: a ray hits nothing.
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName, int order = 0) { }
    }

    // No Game Center here: nobody signs in. The refusal comes on the next frame, as a platform's
    // answer would.
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
    }

    public sealed class LocalUser
    {
        public string userName { get { return ""; } }
        public string id { get { return ""; } }
        public bool underage { get { return false; } }
        public bool authenticated { get { return false; } }
        public void Authenticate(Action<bool> callback) { Host.answers.Add(() => callback(false)); }
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    // No Java VM here. The one Java object the project reaches is UnityPlayer's currentActivity,
    // whose u3d_getinfo answers this machine's culture name in place of the device locale.
    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Dispose() { }   // no Java reference to release here

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (className == "com.unity3d.player.UnityPlayerActivity" && methodName == "u3d_getinfo")
                return (T)(object)CultureInfo.CurrentCulture.Name;
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
