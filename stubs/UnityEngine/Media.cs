// Stand-in for Unity's animation, audio and rendering components. Clips, textures and materials are
// blank placeholders; Animation and AudioSource keep real playing state over the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public int layer;
        public float speed = 1f, time, weight;
        internal float fadeOut = -1f;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return clip != null ? clip.length : 0f; } }
        /// <summary>
        /// Empty body: no mixing transform is recorded, unlike Unity, which limits the state to
        /// that part of the hierarchy.
        /// </summary>
        public void AddMixingTransform(Transform mix, bool recursive) { }
        internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
    }

    public class Animation : Behaviour, IEnumerable, IAfterClone
    {
        List<AnimationState> states = new List<AnimationState>();
        List<string> queue = new List<string>();
        public AnimationClip clip;
        public WrapMode wrapMode;

        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip });
        }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
            foreach (AnimationState o in states) if (o != s && o.layer == s.layer) { o.enabled = false; o.time = 0; }
            queue.Clear();
            s.enabled = true; s.time = 0; s.weight = 1; s.fadeOut = -1f;
            return true;
        }
        public void CrossFade(string name, float fadeLength)
        {
            AnimationState s = this[name];
            if (s == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return; }
            if (!s.enabled || s.fadeOut >= 0) { s.enabled = true; s.time = 0; }
            s.fadeOut = -1f; s.weight = 1;
            foreach (AnimationState o in states)
                if (o != s && o.enabled && o.fadeOut < 0 && o.layer == s.layer) o.fadeOut = fadeLength;
        }
        public AnimationState PlayQueued(string name)
        {
            AnimationState s = this[name];
            if (s == null) return null;
            if (!states.Any(o => o.enabled && o.layer == s.layer)) Play(name);
            else queue.Add(name);
            return s;
        }
        public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } queue.Clear(); }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }

        internal void Tick(float dt)
        {
            foreach (AnimationState s in states.Where(x => x.enabled).ToList())
            {
                s.time += dt * s.speed;
                if (s.fadeOut >= 0 && (s.fadeOut -= dt) < 0) { s.enabled = false; s.time = 0; continue; }
                WrapMode w = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                if (s.time < s.length || w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) continue;
                s.enabled = false; s.time = 0;
                string next = queue.FirstOrDefault(q => this[q].layer == s.layer);
                if (next != null) { queue.Remove(next); Play(next); }
            }
        }
        void IAfterClone.AfterClone() { states = states.Select(s => s.Copy()).ToList(); queue = new List<string>(); }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f, pitch = 1f, time;
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { if (clip != null) { playing = true; time = 0; } }
        public void Stop() { playing = false; time = 0; }
        /// <summary>
        /// Empty body: nothing plays and isPlaying and time stay as they were, unlike Unity, which
        /// plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        internal void Tick(float dt)
        {
            if (!playing) return;
            time += dt * pitch;
            if (clip != null && time >= clip.length) { if (loop) time -= clip.length; else { playing = false; time = 0; } }
        }
    }

    public class Texture : Object { }
    public class Material : Object
    {
        public Color color = Color.white;
    }
    public class Renderer : Component
    {
        bool _enabled = true;
        public Material material = new Material();
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
    }
    public class TrailRenderer : Renderer { }
    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }
    public class ParticleEmitter : Component
    {
        public bool useWorldSpace;
    }
    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        /// <summary>
        /// Empty body: no particles start, unlike Unity's ParticleSystem.Play.
        /// </summary>
        public void Play() { }
    }

    public static class LayerMask
    {
        /// <summary>Layer names the host declares (index = layer).</summary>
        public static readonly string[] names = new string[32];
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public static Camera main { get { GameObject g = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(); return g ? g.GetComponent<Camera>() : null; } }
        public static Camera mainCamera { get { return main; } }
        /// <summary>A ray from the camera through a screen point (origin bottom-left), by the field of view.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float h = Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            float nx = (p.x / Screen.width * 2 - 1) * h * aspect, ny = (p.y / Screen.height * 2 - 1) * h;
            return new Ray(transform.position, transform.TransformDirection(new Vector3(nx, ny, 1)));
        }
    }
}
