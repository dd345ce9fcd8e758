// Stand-in for Unity's player services: Time, Screen, Application, Debug, Input (touches and the
// mouse injected by the host; no axes), iPhoneUtils, Gizmos (editor drawing: no-ops) and AndroidJavaObject.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host drives each frame: Time.Advance moves the clocks by Engine.FrameStep, and
    /// Input.BeginFrame turns queued fingers and clicks into that frame's touches and mouse state,
    /// so it must run before game code reads Input.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        internal static void Advance()
        {
            frameCount++;
            deltaTime = Engine.FrameStep * timeScale;
            time += deltaTime;
            // Unlike Unity, which reads the real clock, this stub advances realtimeSinceStartup by
            // the fixed frame step, unscaled by timeScale.
            realtimeSinceStartup += Engine.FrameStep;
        }
        internal static void Reset() { deltaTime = time = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1f; }
    }

    public static class Screen
    {
        public static int width = 1136, height = 640;
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Unity gives a path chosen by the platform, but this stub uses a fixed relative folder.
        /// </summary>
        public static string persistentDataPath = "data";
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void LoadLevel(string name) { Engine.RequestLoad(name); }
        public static int loadedLevel { get { return Engine.LoadedLevel; } }
        /// <summary>
        /// This stub only prints the address and does not open it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public static class iPhoneUtils
    {
        public static void Vibrate() { Console.WriteLine("[Vibrate]"); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }
    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        /// <summary>A finger the host moves: from, to, over a number of frames.</summary>
        sealed class Finger { public int id, frames, done; public Vector2 from, to, last; }
        static readonly List<Finger> fingers = new List<Finger>();
        static readonly List<Touch> touches = new List<Touch>();
        static int nextId;
        static bool mouseDown, mouseWasDown, mouseHeld;
        static readonly Queue<Vector2> clicks = new Queue<Vector2>();
        static int clickPhase;

        public static bool multiTouchEnabled { get; set; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static Vector3 mousePosition { get; private set; }
        /// <summary>No joystick or keys here: every axis rests at 0.</summary>
        public static float GetAxis(string name) { return 0f; }
        /// <summary>
        /// Only the left button (0) is simulated here, while Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButton(int b) { return b == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && mouseWasDown; }

        // ---- the host's side
        /// <summary>A finger moving from one screen point (origin bottom-left) to another over some frames; a tap when they are equal.</summary>
        public static void AddFinger(Vector2 from, Vector2 to, int frames)
        {
            fingers.Add(new Finger { id = nextId++, from = from, to = to, last = from, frames = Math.Max(1, frames) });
        }
        /// <summary>A mouse click at a screen point: pressed for one frame, released the next.</summary>
        public static void Click(Vector2 at) { clicks.Enqueue(at); }
        public static bool Busy { get { return fingers.Count > 0 || clicks.Count > 0 || clickPhase > 0; } }
        internal static void Reset() { fingers.Clear(); touches.Clear(); clicks.Clear(); clickPhase = 0; mouseDown = mouseWasDown = mouseHeld = false; }

        internal static void BeginFrame()
        {
            touches.Clear();
            foreach (Finger f in fingers.ToList())
            {
                TouchPhase phase;
                Vector2 pos;
                if (f.done == 0) { phase = TouchPhase.Began; pos = f.from; }
                else if (f.done > f.frames) { phase = TouchPhase.Ended; pos = f.to; fingers.Remove(f); }
                else { pos = f.from + (f.to - f.from) * ((float)f.done / f.frames); phase = (pos - f.last).magnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary; }
                touches.Add(new Touch { fingerId = f.id, position = pos, deltaPosition = pos - f.last, phase = phase });
                f.last = pos;
                f.done++;
            }
            mouseDown = mouseWasDown = false;
            if (clickPhase == 1) { mouseHeld = false; mouseWasDown = true; clickPhase = 0; }
            else if (clicks.Count > 0) { mousePosition = clicks.Dequeue(); mouseDown = mouseHeld = true; clickPhase = 1; }
        }
    }

    /// <summary>Creates the program's class whose full name is the Java class name, and calls its methods by name.</summary>
    public class AndroidJavaObject : IDisposable
    {
        object target;
        public AndroidJavaObject(string className, params object[] args)
        {
            Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(x => x != null);
            if (t == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
            target = Activator.CreateInstance(t, args);
        }
        public void Call(string methodName, params object[] args) { Method(methodName).Invoke(target, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)Method(methodName).Invoke(target, args); }
        MethodInfo Method(string name) { return target.GetType().GetMethod(name) ?? throw new Exception("java.lang.NoSuchMethodError: " + name); }
        /// <summary>Lets go of the object, as the bridge releases its Java reference.</summary>
        public void Dispose() { target = null; }
    }
}

/// <summary>Declared outside the namespace: KEYBOARD_INFO names it without a using.</summary>
public enum iPhoneKeyboardType { }
