// Stand-in for iTween and its Visual Editor and Path Editor add-ons (iTweenEvent, iTweenPath):
// tweens move, rotate, scale or colour an object over time, then call "oncomplete" by name on
// "oncompletetarget". Easing is linear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }
    public enum LoopType { none }

    string kind;
    Hashtable args;
    float time = 1f, delay, elapsed;
    Vector3 fromV, toV;
    Color fromC, toC;
    bool local;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", args); }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>().Where(t => t.kind == kind)) Destroy(old);
        iTween tw = target.AddComponent<iTween>();
        tw.kind = kind; tw.args = args;
        if (args.ContainsKey("time")) tw.time = Convert.ToSingle(args["time"]);
        if (args.ContainsKey("delay")) tw.delay = Convert.ToSingle(args["delay"]);
        tw.local = args.ContainsKey("islocal") && (bool)args["islocal"];
        Transform t = target.transform;
        switch (kind)
        {
            // Keys such as "path", "speed", "looktarget" and "easetype" are ignored here, unlike
            // iTween, which acts on them.
            case "move": tw.fromV = tw.local ? t.localPosition : t.position; tw.toV = Target(args, "position", tw.fromV); break;
            // Angles run straight from start to end, so 350 to 10 turns back through 340 degrees;
            // iTween's RotateTo takes the shorter 20-degree turn.
            case "rotate": tw.fromV = tw.local ? t.localEulerAngles : t.eulerAngles; tw.toV = Target(args, "rotation", tw.fromV); break;
            case "scale": tw.fromV = t.localScale; tw.toV = Target(args, "scale", tw.fromV); break;
            case "color":
                Renderer r = target.renderer;
                tw.fromC = tw.toC = r != null ? r.material.color : Color.white;
                if (args.ContainsKey("color")) tw.toC = (Color)args["color"];
                foreach (string c in new[] { "r", "g", "b", "a" })
                    if (args.ContainsKey(c))
                    {
                        float v = Convert.ToSingle(args[c]);
                        if (c == "r") tw.toC.r = v; else if (c == "g") tw.toC.g = v; else if (c == "b") tw.toC.b = v; else tw.toC.a = v;
                    }
                break;
        }
    }
    static Vector3 Target(Hashtable args, string key, Vector3 from)
    {
        Vector3 v = args.ContainsKey(key) ? (args[key] is Transform ? ((Transform)args[key]).position : (Vector3)args[key]) : from;
        if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    void Update()
    {
        if (kind == null) return;
        if (delay > 0) { delay -= Time.deltaTime; return; }
        elapsed += Time.deltaTime;
        float p = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
        Vector3 v = fromV + (toV - fromV) * p;
        switch (kind)
        {
            case "move": if (local) transform.localPosition = v; else transform.position = v; break;
            case "rotate": if (local) transform.localEulerAngles = v; else transform.eulerAngles = v; break;
            case "scale": transform.localScale = v; break;
            case "color":
                if (renderer != null) renderer.material.color = new Color(fromC.r + (toC.r - fromC.r) * p, fromC.g + (toC.g - fromC.g) * p, fromC.b + (toC.b - fromC.b) * p, fromC.a + (toC.a - fromC.a) * p);
                break;
        }
        if (p < 1) return;
        kind = null;
        Destroy(this);
        if (args.ContainsKey("oncomplete"))
        {
            GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
            // No "oncompleteparams" value reaches the called method, unlike iTween, which hands it
            // on.
            Engine.SendToObject(target, (string)args["oncomplete"]);
        }
    }

    /// <summary>The point at a fraction (0..1) of a path's length, through its nodes.</summary>
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        // Straight segments join the nodes here; iTween's PointOnPath runs a Catmull-Rom curve
        // through them.
        if (path.Length == 1) return path[0];
        float total = 0;
        for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
        float along = Mathf.Clamp01(percent) * total;
        for (int i = 1; i < path.Length; i++)
        {
            float seg = Vector3.Distance(path[i - 1], path[i]);
            if (along <= seg && seg > 0) return Vector3.Lerp(path[i - 1], path[i], along / seg);
            along -= seg;
        }
        return path[path.Length - 1];
    }
}

/// <summary>A named move tween set up on a GameObject (iTween Visual Editor): Play starts it.</summary>
public class iTweenEvent : MonoBehaviour
{
    public string tweenName = "";
    public Hashtable values = new Hashtable();

    public static iTweenEvent GetEvent(GameObject obj, string name)
    {
        iTweenEvent e = obj.GetComponents<iTweenEvent>().FirstOrDefault(x => x.tweenName == name);
        if (e == null) throw new ArgumentException("No iTweenEvents named '" + name + "' exist on " + obj.name);
        return e;
    }
    public void Play() { iTween.MoveTo(gameObject, values); }
}

/// <summary>A named path of nodes (iTween Path Editor).</summary>
public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();
    static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();
    void Awake() { paths[pathName] = this; }
    public static Vector3[] GetPath(string requestedName)
    {
        // Names must match case for case here; the Path Editor's GetPath ignores case.
        if (paths.TryGetValue(requestedName, out iTweenPath p) && p) return p.nodes.ToArray();
        Debug.Log("No path with that name exists! Are you sure you wrote it correctly?");
        return null;
    }
}
