// Stand-in for the Unity engine's services and built-in components: Time, Application, Screen,
// Debug, Input, SystemInfo, Physics, Camera, Canvas, Collider, Renderer, Material, the asset types,
// Animation, GUI and RenderingPath. Called members only, working for real; the start program sets
// the input that a phone's screen and sensors would give.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Time
    {
        internal static int s_Frame;
        /// <summary>
        /// The frame time is a fixed 1/60 s here, so time counts frames rather than the clock. In
        /// Unity both follow real elapsed time.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get { return s_Frame / 60f; } }
        /// <summary>
        /// In this stub this equals time, so it never runs ahead of the frame count. Unity reports
        /// real seconds since the player started.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static void Quit() { EngineLoop.s_Quit = true; }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
    }

    public static class Screen
    {
        internal static int s_Width = 1920, s_Height = 1080;
        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("[Warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
        /// <summary>
        /// Prints only the first three lines of the exception text, where Unity logs the whole
        /// exception with its stack trace.
        /// </summary>
        public static void LogException(Exception e)
        {
            string[] lines = e.ToString().Split('\n');
            Console.WriteLine("[Exception] " + string.Join("\n", lines, 0, Math.Min(3, lines.Length)).TrimEnd());
        }
    }

    public enum KeyCode { None, Escape, LeftShift, Q, E, F, U, I, O, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    /// <summary>Input for the current frame, as the start program sets it.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>(), s_KeysHeld = new HashSet<KeyCode>();
        internal static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static bool[] s_MouseDown = new bool[3], s_MouseUp = new bool[3], s_MouseHeld = new bool[3];
        internal static List<Touch> s_Touches = new List<Touch>();
        internal static Vector3 s_Acceleration, s_MousePosition;

        public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_KeysHeld.Contains(key); }
        public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out var v) ? v : 0f; }
        public static bool GetMouseButtonDown(int button) { return s_MouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return s_MouseUp[button]; }
        public static bool GetMouseButton(int button) { return s_MouseHeld[button]; }
        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static Touch[] touches { get { return s_Touches.ToArray(); } }
        public static int touchCount { get { return s_Touches.Count; } }
        public static Vector3 acceleration { get { return s_Acceleration; } }

        internal static void EndFrame()
        {
            s_KeysUp.Clear();
            for (int i = 0; i < 3; i++) s_MouseDown[i] = s_MouseUp[i] = false;
        }
    }

    /// <summary>A few real values of this machine.</summary>
    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        /// <summary>
        /// Gives the process architecture name, not the processor model that Unity reports.
        /// </summary>
        public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    public enum RenderingPath { UsePlayerSettings = -1, VertexLit, Forward, DeferredLighting, DeferredShading }

    public class Collider : Component { public bool enabled = true; }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The collider under the pointer, as the start program's tap names it.</summary>
        internal static Collider s_Target;

        /// <summary>
        /// Ignores the ray and the distance and hits only the set target, if that target is enabled
        /// and active. Unity casts against every collider in the scene.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (s_Target == null || !s_Target.enabled || !s_Target.gameObject.activeInHierarchy) return false;
            hitInfo.collider = s_Target;
            return true;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>Screen space is taken as the world's x and y, as they are.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        /// <summary>
        /// Starts the ray at the screen point itself, pointing along +z, with none of the camera
        /// projection that Unity applies.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
    }

    public class Canvas : Behaviour { }

    public class AudioListener : Behaviour { }

    public class Material : Object
    {
        internal Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
    }

    public class Renderer : Component { public Material material; }

    public class Texture : Object { }
    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public float length { get; internal set; }
        public float time;
    }

    /// <summary>Plays named clips of a known length; a clip plays until its length has passed.</summary>
    public class Animation : Behaviour
    {
        internal AnimationClip[] m_Clips = new AnimationClip[0];
        [NonSerialized] Dictionary<string, AnimationState> m_States;
        string m_Playing;
        float m_Start;

        public AnimationClip GetClip(string name) { return Array.Find(m_Clips, c => c.name == name); }

        public AnimationState this[string name]
        {
            get
            {
                var clip = GetClip(name);
                if (clip == null) return null;
                if (m_States == null) m_States = new Dictionary<string, AnimationState>();
                if (!m_States.TryGetValue(name, out var s)) m_States[name] = s = new AnimationState { name = name, length = clip.length };
                return s;
            }
        }

        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null) return false;
            m_Playing = animation;
            m_Start = Time.time - state.time;
            state.time = 0;
            return true;
        }
        /// <summary>
        /// Switches at once with no blending, unlike Unity, which fades from one clip to the other
        /// over time.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void Stop() { m_Playing = null; }
        public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
        public void Sample() { }
        public bool IsPlaying(string name)
        {
            return m_Playing == name && m_Playing != null && Time.time - m_Start < GetClip(name).length;
        }
        public bool isPlaying { get { return m_Playing != null && IsPlaying(m_Playing); } }
    }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public static GUIStyle none { get { return new GUIStyle(); } }
    }

    /// <summary>Remembers the labels drawn in this frame's OnGUI.</summary>
    public static class GUI
    {
        internal static List<string> s_Labels = new List<string>();
        public static void Label(Rect position, string text, GUIStyle style) { s_Labels.Add(text); }
    }
}
