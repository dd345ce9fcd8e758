// Helpers for the scene builders: what a scene file would hold, made in code.
using System.Linq;
using UnityEngine;

static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
        }
        go.active = active && (parent == null || parent.active);
        return go;
    }
    public static T Add<T>(string name, GameObject parent = null) where T : Component { return Obj(name, parent).AddComponent<T>(); }

    /// <summary>An EZ GUI control wired to its handler, as the scene's inspector would.</summary>
    public static T Control<T>(string name, GameObject parent, MonoBehaviour target, string method, bool placed = false) where T : AutoSpriteControlBase
    {
        T c = Add<T>(name, parent);
        c.scriptWithMethodToInvoke = target;
        c.methodToInvoke = method;
        if (placed) c.gameObject.AddComponent<EZScreenPlacement>();
        return c;
    }
    public static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method, bool placed = false)
    {
        return Control<UIButton>(name, parent, target, method, placed);
    }
    public static SpriteText Text(string name, GameObject parent, string text = "")
    {
        SpriteText t = Add<SpriteText>(name, parent);
        t.Text = text;
        return t;
    }
    public static PackedSprite Sprite(string name, GameObject parent = null, float width = 0, float height = 0)
    {
        PackedSprite s = Add<PackedSprite>(name, parent);
        s.SetSize(width, height);
        return s;
    }
    public static T Placed<T>(T c) where T : Component { c.gameObject.AddComponent<EZScreenPlacement>(); return c; }

    public static AudioClip Clip(string name, float length) { return new AudioClip { name = name, length = length }; }

    /// <summary>An Animation holding placeholder clips of the given names, each one second long unless said.</summary>
    public static Animation Anim(GameObject go, params string[] clips)
    {
        Animation a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
        foreach (string c in clips)
        {
            string[] nameLength = c.Split(':');
            a.AddClip(new AnimationClip { name = nameLength[0], length = nameLength.Length > 1 ? float.Parse(nameLength[1], System.Globalization.CultureInfo.InvariantCulture) : 1f }, nameLength[0]);
        }
        return a;
    }

    /// <summary>The AudioController that lives on from the splash scene, or a new one when a scene starts alone.</summary>
    public static AudioController Audio()
    {
        AudioController live = Engine.Live().SelectMany(g => g.GetComponents<AudioController>()).FirstOrDefault();
        if (live != null) return live;
        AudioController audio = Add<AudioController>("AudioController");
        audio.GameMusic = Clip("GameMusic", 120);
        audio.GameOver = Clip("GameOver", 6);
        audio.GameComplete = Clip("GameComplete", 6);
        audio.MenuMusic = Clip("MenuMusic", 120);
        audio.MenuSelection = Clip("MenuSelection", 0.3f);
        audio.ButtonClick = Clip("ButtonClick", 0.2f);
        audio.MusicAudio = Add<AudioSource>("MusicAudio", audio.gameObject);
        audio.SFXAudio = Add<AudioSource>("SFXAudio", audio.gameObject);
        return audio;
    }
}

/// <summary>
/// The motion that a placeholder clip stands for: while the clip plays on Source, this object
/// moves by Offset from where it rests and turns by Turn (a club swung forward, say).
/// </summary>
public class ClipMotion : MonoBehaviour
{
    public Animation Source;
    public string Clip;
    public Vector3 Offset, Turn;
    Vector3 _rest;

    void Start() { _rest = transform.localPosition; }

    void LateUpdate()
    {
        bool playing = Source.IsPlaying(Clip);
        transform.localPosition = _rest + (playing ? Offset : Vector3.zero);
        transform.localRotation = Quaternion.Euler(playing ? Turn : Vector3.zero);
    }
}
