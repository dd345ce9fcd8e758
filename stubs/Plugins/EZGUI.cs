// Stand-in for the EZ GUI kit: sprites, controls, panels and screen placement, written from what
// the game's scripts call. A pressed button calls methodToInvoke on scriptWithMethodToInvoke, as
// the kit does; the host presses controls by object name.
using System;
using UnityEngine;

public interface IUIObject { }
public interface IEZDragDrop { }
public class TextureAnim { }

public struct POINTER_INFO
{
    public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP }
    public INPUT_EVENT evt;
}

[Flags]
public enum ControlCopyFlags { Settings = 64, Invocation = 128, All = 511 }

public class SpriteRoot : MonoBehaviour
{
    public enum ANCHOR_METHOD { }
    public float width, height;
    protected bool m_hidden;
    public bool deleted { get { return !this; } }
    public virtual bool IsHidden() { return m_hidden; }
    /// <summary>
    /// Hide only records the flag, which OnInput and Slide check; the kit also stops drawing the
    /// sprite.
    /// </summary>
    public virtual void Hide(bool tf) { m_hidden = tf; }
    public void SetSize(float w, float h) { width = w; height = h; }
    public virtual void Copy(SpriteRoot s) { width = s.width; height = s.height; }
}
public class SpriteBase : SpriteRoot { }
public class AutoSpriteBase : SpriteBase { }
public class SimpleSprite : SpriteBase { }
public class PackedSprite : AutoSpriteBase { }

public class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
    protected bool m_controlIsEnabled = true;
    public virtual bool controlIsEnabled { get { return m_controlIsEnabled; } set { m_controlIsEnabled = value; } }
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    public float delay;
    public virtual void OnInput(ref POINTER_INFO ptr) { }
    public virtual void Copy(SpriteRoot s, ControlCopyFlags flags)
    {
        base.Copy(s);
        AutoSpriteControlBase c = s as AutoSpriteControlBase;
        if (c != null && (flags & ControlCopyFlags.Invocation) != 0) { scriptWithMethodToInvoke = c.scriptWithMethodToInvoke; methodToInvoke = c.methodToInvoke; delay = c.delay; }
    }
    /// <summary>Calls the wired handler, at once or after the delay.</summary>
    protected void InvokeHandler()
    {
        if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke)) return;
        if (delay > 0) scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
        else Engine.Send(scriptWithMethodToInvoke, methodToInvoke);
    }
}

public class UIButton : AutoSpriteControlBase
{
    public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
    public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
    public bool repeat;
    protected CONTROL_STATE m_ctrlState;
    public CONTROL_STATE controlState { get { return m_ctrlState; } }
    /// <summary>
    /// Only the stored state changes here; the kit's SetState also switches the control to that
    /// state's look.
    /// </summary>
    public void SetState(int s) { m_ctrlState = (CONTROL_STATE)s; }
    public override void OnInput(ref POINTER_INFO ptr)
    {
        if (deleted || !m_controlIsEnabled || IsHidden()) return;
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) m_ctrlState = CONTROL_STATE.ACTIVE;
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) m_ctrlState = CONTROL_STATE.NORMAL;
        if (ptr.evt == whenToInvoke) InvokeHandler();
    }
    public override void Copy(SpriteRoot s) { Copy(s, ControlCopyFlags.All); }
    public static UIButton Create(string name, Vector3 pos)
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        return (UIButton)go.AddComponent(typeof(UIButton));
    }
    public static UIButton Create(string name, Vector3 pos, Quaternion rotation)
    {
        UIButton b = Create(name, pos);
        b.transform.rotation = rotation;
        return b;
    }
}

public class UIProgressBar : AutoSpriteControlBase
{
    float m_value;
    public float Value { get { return m_value; } set { m_value = Mathf.Clamp01(value); } }
}

public class UISlider : AutoSpriteControlBase
{
    float m_value;
    /// <summary>A change of value calls the handler, as the kit's slider does.</summary>
    public float Value
    {
        get { return m_value; }
        set { float v = Mathf.Clamp01(value); if (v == m_value) return; m_value = v; InvokeHandler(); }
    }
    /// <summary>The user moved the knob.</summary>
    public void Slide(float value)
    {
        if (deleted || !m_controlIsEnabled || IsHidden()) return;
        Value = value;
    }
}

public class SpriteText : MonoBehaviour
{
    public string text = "";
    bool m_hidden;
    public string Text { get { return text; } set { text = value; } }
    public bool IsHidden() { return m_hidden; }
    public void Hide(bool tf) { m_hidden = tf; }
}

public class UIPanel : MonoBehaviour { }

/// <summary>Shows one of its panels (child UIPanels, in order) at a time.</summary>
public class UIPanelManager : MonoBehaviour
{
    public enum MENU_DIRECTION { Auto, Forwards }
    public UIPanel[] panels = new UIPanel[0];
    int current = 0;
    /// <summary>
    /// Panels switch at once here; the kit's BringIn first plays the panels' transitions, which
    /// BringInImmediate skips.
    /// </summary>
    public void BringIn(int index, MENU_DIRECTION dir) { BringInImmediate(index, dir); }
    public void BringInImmediate(int index, MENU_DIRECTION dir)
    {
        if (index < 0 || index >= panels.Length) return;
        current = index;
        for (int i = 0; i < panels.Length; i++) panels[i].gameObject.SetActiveRecursively(i == index);
    }
    /// <summary>Brings in the next panel; true while another one follows it.</summary>
    public bool MoveForward()
    {
        if (current + 1 < panels.Length) BringInImmediate(current + 1, MENU_DIRECTION.Forwards);
        return current + 1 < panels.Length;
    }
    /// <summary>Brings in the previous panel; true while another one comes before it.</summary>
    public bool MoveBack()
    {
        if (current > 0) BringInImmediate(current - 1, MENU_DIRECTION.Auto);
        return current > 0;
    }
}

public class UIManager : MonoBehaviour
{
    public enum RAY_ACTIVE_STATE { Momentary, Normal, Active }
    static UIManager s_instance;
    public RAY_ACTIVE_STATE RayActive = RAY_ACTIVE_STATE.Normal;
    public static UIManager instance
    {
        get { if (!s_instance) s_instance = new GameObject("UIManager").AddComponent<UIManager>(); return s_instance; }
    }
}

/// <summary>Places its object on the screen at a rectangle given relative to the screen.</summary>
public class EZScreenPlacement : MonoBehaviour
{
    public class RelativeTo { public Rect relativeRectangle; }
    public RelativeTo rectRelativeTo = new RelativeTo();
    public Vector3 screenPos;
    public void PositionOnScreen()
    {
        Rect r = rectRelativeTo.relativeRectangle;
        screenPos = new Vector3(r.x, r.y, screenPos.z);
        // The rectangle's x and y become world coordinates directly, with no camera, whereas the
        // kit places the object through its render camera.
        transform.position = new Vector3(r.x, r.y, transform.position.z);
    }
}

public class EZAnimation
{
    public enum ANIM_MODE { To, By }
    public delegate float Interpolator(float time, float start, float delta, float duration);
    public delegate void CompletionDelegate(EZAnimation anim);
    public static float linear(float time, float start, float delta, float duration) { return start + delta * (duration <= 0 ? 1 : Mathf.Clamp01(time / duration)); }
}

/// <summary>Moves an object to (or by) a position over a duration, in real time: it runs while the game is paused.</summary>
public class AnimatePosition : MonoBehaviour
{
    EZAnimation.Interpolator interp;
    Vector3 start, delta;
    float duration, wait, elapsed;
    bool running;
    /// <summary>
    /// startDel and endDel are never called here, unlike the kit, which calls them as the animation
    /// starts and ends.
    /// </summary>
    public static AnimatePosition Do(GameObject sub, EZAnimation.ANIM_MODE mode, Vector3 dest, EZAnimation.Interpolator interp, float dur, float delay, EZAnimation.CompletionDelegate startDel, EZAnimation.CompletionDelegate endDel)
    {
        AnimatePosition a = sub.AddComponent<AnimatePosition>();
        a.interp = interp; a.duration = dur; a.wait = delay; a.running = true;
        a.start = sub.transform.localPosition;
        a.delta = mode == EZAnimation.ANIM_MODE.By ? dest : dest - a.start;
        return a;
    }
    void Update()
    {
        if (!running) return;
        if (wait > 0) { wait -= Engine.FrameStep; return; }
        elapsed += Engine.FrameStep;
        float t = Mathf.Min(elapsed, duration);
        transform.localPosition = new Vector3(interp(t, start.x, delta.x, duration), interp(t, start.y, delta.y, duration), interp(t, start.z, delta.z, duration));
        if (elapsed >= duration) { running = false; Destroy(this); }
    }
}
