// The start: plays the Unity player's part for this game. It registers the scenes in build order,
// loads the first, runs frames and takes the commands of README.md, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Runs the game without a player window: the constructor prepares Engine and registers every scene
/// builder, Start loads a scene, and Execute turns each command line into frames stepped or input
/// injected.
/// </summary>
public class GameHost
{
    /// <summary>
    /// The order here is the build order, and index 0 is the scene Start loads when none is named;
    /// the three tool scenes are registered in the constructor but are not in this list.
    /// </summary>
    public static readonly string[] SceneNames = { "SplashScene", "TransitionScene", "MenuScene", "GameScene" };

    public GameHost(int width = 1136, int height = 640, string dataDir = "data", bool online = true)
    {
        // Engine is reset before the screen size, data path, reachability and scene builders below
        // are set, so the new host's values are the ones in force.
        Engine.Reset();
        Screen.width = width;
        Screen.height = height;
        Application.persistentDataPath = dataDir;
        // Online maps to local-network reachability and offline to NotReachable; no other
        // reachability value is produced here.
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        Engine.RegisterScene("SplashScene", MenuScenes.BuildSplash);
        Engine.RegisterScene("TransitionScene", MenuScenes.BuildTransition);
        Engine.RegisterScene("MenuScene", MenuScenes.BuildMenu);
        Engine.RegisterScene("GameScene", GameScene.Build);
        Engine.RegisterScene("AnimationPreviewScene", ToolScenes.BuildAnimationPreview);
        Engine.RegisterScene("JointsPreviewScene", ToolScenes.BuildJointsPreview);
        Engine.RegisterScene("FPSScene", ToolScenes.BuildFps);
    }

    /// <summary>
    /// Only loads the scene; no frame runs until Wait or a command steps the engine.
    /// </summary>
    public void Start(string scene = null) { Engine.LoadScene(scene ?? SceneNames[0]); }

    public void Wait(float seconds)
    {
        // Rounds up so the wait covers at least the requested time, and the 1e-4 keeps float noise
        // from adding a frame: with a 0.05 s step, a quotient of 20.000001 for 1 s stays 20 frames
        // rather than 21. Zero or negative seconds run no frames.
        int frames = (int)Math.Ceiling(seconds / Engine.FrameStep - 1e-4);
        for (int i = 0; i < frames; i++) Engine.Step();
    }

    /// <summary>Runs one command line; false for quit.</summary>
    public bool Execute(string line)
    {
        // A null separator splits on any whitespace and empty entries are dropped, so runs of
        // spaces or tabs between arguments are harmless.
        string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped and keep the session running.
        if (a.Length == 0 || a[0].StartsWith("#")) return true;
        // Invariant culture makes "0.5" parse the same under any locale; a missing argument or a
        // non-number throws out of Execute rather than being reported.
        float F(int i) { return float.Parse(a[i], CultureInfo.InvariantCulture); }
        switch (a[0])
        {
            case "quit": return false;
            case "wait": Wait(F(1)); break;
            case "press": Press(a[1]); break;
            case "slide": Slide(a[1], F(2)); break;
            // A touch is a finger that starts and ends at the same point and lasts one frame.
            case "touch": Input.AddFinger(new Vector2(F(1), F(2)), new Vector2(F(1), F(2)), 1); Settle(); break;
            // Duration in seconds becomes a whole frame count, truncated and never below 1: with a
            // 0.05 s step, 0.12 s gives 2 frames.
            case "drag": Input.AddFinger(new Vector2(F(1), F(2)), new Vector2(F(3), F(4)), Math.Max(1, (int)(F(5) / Engine.FrameStep))); Settle(); break;
            case "click": Input.Click(new Vector2(F(1), F(2))); Settle(); break;
            // Takes the raw line after the four letters of "type", so spaces inside the text are
            // kept, then steps once.
            case "type": GUI.Type(line.Trim().Substring(4).Trim()); Engine.Step(); break;
            case "screen": Console.Write(ScreenText()); break;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
        return true;
    }

    /// <summary>Runs frames until the injected input has been delivered.</summary>
    void Settle() { while (Input.Busy) Engine.Step(); Engine.Step(); }

    static GameObject Named(string name)
    {
        // Takes the last active object with a control of that name; an inactive match is the
        // fallback so Reachable can say "inactive" rather than "no control".
        return Engine.Live().LastOrDefault(g => g.name == name && g.GetComponent<AutoSpriteControlBase>() != null && g.active)
            ?? Engine.Live().LastOrDefault(g => g.name == name && g.GetComponent<AutoSpriteControlBase>() != null);
    }

    /// <summary>Checks that a control can take a finger: says why not, and returns null then.</summary>
    static T Reachable<T>(string name) where T : AutoSpriteControlBase
    {
        GameObject go = Named(name);
        T control = go != null ? go.GetComponent<T>() : null;
        // The checks run in this order and only the first failing one is printed.
        string why = control == null ? "no control named " + name
            : !go.active ? name + " is inactive"
            : control.IsHidden() ? name + " is hidden"
            : !control.controlIsEnabled ? name + " is disabled" : null;
        if (why == null) return control;
        Console.WriteLine(why);
        return null;
    }

    public void Press(string name)
    {
        AutoSpriteControlBase control = Reachable<AutoSpriteControlBase>(name);
        if (control == null) return;
        // Sends PRESS then TAP to the control's OnInput at once, without going through Input or
        // stepping a frame.
        POINTER_INFO ptr = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.PRESS };
        control.OnInput(ref ptr);
        ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
        control.OnInput(ref ptr);
    }

    /// <summary>
    /// When the slider is not reachable, Reachable has already printed why and nothing slides.
    /// </summary>
    public void Slide(string name, float value) { Reachable<UISlider>(name)?.Slide(value); }

    /// <summary>What the screen shows: sprites, controls and texts by object name, OnGUI, the music.</summary>
    public string ScreenText()
    {
        StringBuilder sb = new StringBuilder();
        // Lists only active objects, in Engine's live order, one line per recognised component.
        foreach (GameObject go in Engine.Live().Where(g => g.active))
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                string v = null;
                // The first matching test sets the line; a component matching none of them adds
                // nothing.
                if (c is UISlider) v = string.Format(CultureInfo.InvariantCulture, "slider {0} = {1:0.##}", go.name, ((UISlider)c).Value);
                else if (c is UIProgressBar) v = string.Format(CultureInfo.InvariantCulture, "bar {0} = {1:0.##}", go.name, ((UIProgressBar)c).Value);
                else if (c is AutoSpriteControlBase) v = "button " + go.name + (((AutoSpriteControlBase)c).controlIsEnabled ? "" : " (disabled)");
                else if (c is SpriteRoot) v = "sprite " + go.name + Size((SpriteRoot)c);
                else if (c is SpriteText) v = "text " + go.name + ": " + ((SpriteText)c).Text;
                else if (c is GUITexture) v = "texture " + go.name + " inset " + ((GUITexture)c).pixelInset;
                // Sprite and text lines are left out while hidden.
                if (v == null || (c is SpriteRoot && ((SpriteRoot)c).IsHidden()) || (c is SpriteText && ((SpriteText)c).IsHidden())) continue;
                EZScreenPlacement placed = go.GetComponent<EZScreenPlacement>();
                // An EZScreenPlacement on the same object adds its screen position to every line
                // of that object.
                if (placed != null) v += string.Format(CultureInfo.InvariantCulture, " at ({0}, {1})", placed.screenPos.x, placed.screenPos.y);
                sb.AppendLine(v);
            }
        }
        foreach (string g in GUI.Drawn) sb.AppendLine("gui " + g);
        Camera camera = Camera.main;
        if (camera != null)
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "camera at ({0:0.0}, {1:0.0}, {2:0.0}) heading {3:0}", camera.transform.position.x, camera.transform.position.y, camera.transform.position.z, camera.transform.eulerAngles.y));
        // Only sources that are both playing and looping count as music; one-shot sounds never
        // appear.
        foreach (AudioSource s in Engine.Live().SelectMany(g => g.GetComponents<AudioSource>()).Where(s => s.isPlaying && s.loop))
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "music {0} volume {1:0.##}", s.clip.name, s.volume));
        return sb.ToString();
    }
    /// <summary>
    /// A zero width means no size is printed.
    /// </summary>
    static string Size(SpriteRoot s) { return s.width > 0 ? string.Format(CultureInfo.InvariantCulture, " {0:0.##}x{1:0.##}", s.width, s.height) : ""; }
}
