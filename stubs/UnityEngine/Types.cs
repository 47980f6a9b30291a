// Stand-in for the Unity engine (not rebuilt): vectors, the screen, the application's folders, the
// log and the immediate-mode GUI, with only the members that the game's scripts and host/ call.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator *(Vector3 v, float d) { return new Vector3(v.x * d, v.y * d, v.z * d); }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class Screen
    {
        public static int sleepTimeout { get; set; }
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }

    public class Application
    {
        /// <summary>Absolute folders, set by the host.</summary>
        public static string streamingAssetsPath { get; set; }
        public static string persistentDataPath { get; set; }
        /// <summary>The stand-in plays the editor.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
    }

    public class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
        public static void LogError(object message) { System.Console.Error.WriteLine(message); }
    }

    public class GUILayout
    {
        /// <summary>The texts that Box drew in the last frame, for the host to print.</summary>
        public static readonly List<string> Boxes = new List<string>();
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void Box(string text) { Boxes.Add(text); }
    }
}
