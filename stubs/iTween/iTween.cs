// Stand-in for the iTween library (global class iTween): Hashtable-driven tweens on GameObjects, run on the engine stand-in's frame clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class iTween
{
    public enum EaseType
    {
        linear,
        easeOutQuad,
        easeOutSine,
        easeInOutSine,
        easeInExpo,
        easeOutExpo,
        easeInBounce,
        easeOutBounce,
        easeInOutBack
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    static readonly List<iTween> running = new List<iTween>();
    static readonly System.Random shakeRandom = new System.Random();

    static iTween()
    {
        EngineHost.FrameUpdate += Update;
    }

    readonly GameObject target;
    readonly Hashtable args;
    readonly string type;
    readonly string method;
    readonly float time;
    readonly float delay;
    readonly EaseType easeType;
    readonly LoopType loopType;
    bool isChild;
    bool started;
    bool stopped;
    bool reverse;
    float delayLeft;
    float runningTime;
    Action<float> apply;

    iTween(GameObject target, Hashtable args, string type, string method)
    {
        this.target = target;
        this.args = args;
        this.type = type;
        this.method = method;
        // Unlike iTween, a "speed" argument is ignored, so the duration comes only from "time",
        // which defaults to 1 second.
        time = GetFloat(args, "time", 1f);
        delay = GetFloat(args, "delay", 0f);
        delayLeft = delay;
        easeType = args.Contains("easetype") ? ToEase(args["easetype"]) : EaseType.easeOutExpo;
        loopType = args.Contains("looptype") ? ToLoop(args["looptype"]) : LoopType.none;
    }

    /// <summary>
    /// Unlike iTween, which logs an error and returns null for an odd count, the last unpaired item
    /// is dropped here.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            h[args[i]] = args[i + 1];
        }
        return h;
    }

    // Keys are matched without case, as iTween does ("easeType" and "easetype" alike).
    static Hashtable Clean(Hashtable args)
    {
        Hashtable h = new Hashtable();
        foreach (DictionaryEntry e in args)
        {
            h[e.Key.ToString().ToLowerInvariant()] = e.Value;
        }
        return h;
    }

    static float GetFloat(Hashtable args, string key, float def)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : def;
    }

    static EaseType ToEase(object o)
    {
        return o is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)o) : (EaseType)o;
    }

    static LoopType ToLoop(object o)
    {
        return o is string ? (LoopType)Enum.Parse(typeof(LoopType), (string)o) : (LoopType)o;
    }

    static Vector3 Override(Vector3 v, Hashtable args)
    {
        return new Vector3(GetFloat(args, "x", v.x), GetFloat(args, "y", v.y), GetFloat(args, "z", v.z));
    }

    static Vector3 PositionArg(Hashtable args, Vector3 current)
    {
        return args.Contains("position") ? (Vector3)args["position"] : Override(current, args);
    }

    static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        if (target == null)
        {
            return;
        }
        running.Add(new iTween(target, args, type, method));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Clean(args), "move", "to");
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        args = Clean(args);
        Vector3 current = target.transform.position;
        target.transform.position = PositionArg(args, current);
        args["position"] = current;
        Launch(target, args, "move", "to");
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, Clean(args), "move", "by");
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Clean(args), "scale", "to");
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        args = Clean(args);
        Vector3 current = target.transform.localScale;
        target.transform.localScale = Override(current, args);
        args["scale"] = current;
        Launch(target, args, "scale", "to");
    }

    public static void ColorTo(GameObject target, Hashtable args)
    {
        ColorTo(target, Clean(args), false);
    }

    static void ColorTo(GameObject target, Hashtable args, bool isChild)
    {
        if (target == null)
        {
            return;
        }
        if (!args.Contains("includechildren") || (bool)args["includechildren"])
        {
            Transform t = target.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                ColorTo(t.GetChild(i).gameObject, args, true);
            }
        }
        iTween tween = new iTween(target, args, "color", "to");
        tween.isChild = isChild;
        running.Add(tween);
    }

    public static void FadeTo(GameObject target, Hashtable args)
    {
        // Unlike iTween, which copies an "alpha" or "amount" argument to "a", the arguments go on
        // unchanged, so only "a" sets the target alpha.
        ColorTo(target, args);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        // Unlike iTween, which logs an error and starts nothing without "from", "to" and
        // "onupdate", a missing end defaults to 0 here.
        Launch(target, Clean(args), "value", "float");
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, Clean(args), "shake", "position");
    }

    // Stops and removes every tween running on the object (its children keep theirs).
    public static void Stop(GameObject target)
    {
        foreach (iTween t in running.ToArray())
        {
            if (ReferenceEquals(t.target, target))
            {
                t.Dispose();
            }
        }
    }

    // Stops the object's tweens of one type ("color", "move", ...).
    public static void Stop(GameObject target, string type)
    {
        foreach (iTween t in running.ToArray())
        {
            if (ReferenceEquals(t.target, target) && t.type == type)
            {
                t.Dispose();
            }
        }
    }

    void Dispose()
    {
        stopped = true;
        running.Remove(this);
    }

    static void Update()
    {
        foreach (iTween t in running.ToArray())
        {
            if (t.stopped)
            {
                continue;
            }
            if (t.target == null)
            {
                t.Dispose();
                continue;
            }
            if (!t.target.activeInHierarchy)
            {
                continue;
            }
            try
            {
                t.Tick(Time.deltaTime);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    void Tick(float dt)
    {
        if (delayLeft > 0f)
        {
            delayLeft -= dt;
            if (delayLeft > 0f)
            {
                return;
            }
            dt = -delayLeft;
        }
        // Unlike iTween, no "onstart" callback is sent when the tween begins.
        if (!started)
        {
            started = true;
            ConflictCheck();
            if (stopped)
            {
                return;
            }
            Setup();
        }
        runningTime += dt;
        float p = time > 0f ? Mathf.Clamp01(runningTime / time) : 1f;
        if (p < 1f)
        {
            float v = Evaluate(reverse ? 1f - p : p);
            apply(v);
            // Unlike iTween, "onupdateparams" is never read: onupdate handlers get the ValueTo
            // value, or null (their default) for other tweens.
            CallBack("onupdate", updateValue);
            return;
        }
        apply(reverse ? 0f : 1f);
        CallBack("onupdate", updateValue);
        if (loopType == LoopType.none)
        {
            Dispose();
        }
        else
        {
            if (loopType == LoopType.loop)
            {
                apply(0f);
            }
            else
            {
                reverse = !reverse;
            }
            runningTime = 0f;
            delayLeft = delay;
        }
        CallBack("oncomplete", args["oncompleteparams"]);
    }

    // A new tween replaces a running one of the same kind on the same object.
    void ConflictCheck()
    {
        if (type == "value")
        {
            return;
        }
        // Unlike iTween, which drops the new tween instead when its arguments equal the running
        // one's, the running tween is always stopped here.
        foreach (iTween t in running.ToArray())
        {
            if (t != this && t.started && !t.stopped && ReferenceEquals(t.target, target) && t.type == type && t.method == method)
            {
                t.Dispose();
            }
        }
    }

    object updateValue;

    void Setup()
    {
        Transform tr = target.transform;
        switch (type)
        {
            case "move":
                SetupMove(tr);
                break;
            case "scale":
                {
                    Vector3 from = tr.localScale;
                    Vector3 to = args.Contains("scale") ? (Vector3)args["scale"] : Override(from, args);
                    apply = v => tr.localScale = Vector3.LerpUnclamped(from, to, v);
                }
                break;
            case "color":
                SetupColor();
                break;
            case "value":
                {
                    float from = GetFloat(args, "from", 0f);
                    float to = GetFloat(args, "to", 0f);
                    apply = v => updateValue = Mathf.LerpUnclamped(from, to, v);
                }
                break;
            case "shake":
                {
                    Vector3 origin = tr.position;
                    Vector3 amount = Override(Vector3.zero, args);
                    apply = v =>
                    {
                        if (v >= 1f)
                        {
                            tr.position = origin;
                            return;
                        }
                        float d = 1f - Mathf.Clamp01(runningTime / Math.Max(time, 1e-6f));
                        tr.position = origin + new Vector3(Shake(amount.x * d), Shake(amount.y * d), Shake(amount.z * d));
                    };
                }
                break;
        }
    }

    /// <summary>
    /// MoveTo and MoveFrom always tween the world position; iTween's "islocal" argument is ignored.
    /// </summary>
    void SetupMove(Transform tr)
    {
        Vector3 from = tr.position;
        if (method == "by")
        {
            Vector3 by = tr.rotation * Override(Vector3.zero, args);
            apply = v => tr.position = Vector3.LerpUnclamped(from, from + by, v);
            return;
        }
        if (args.Contains("path"))
        {
            List<Vector3> points = new List<Vector3> { from };
            points.AddRange((Vector3[])args["path"]);
            apply = v => tr.position = PathPoint(points, v);
            return;
        }
        Vector3 to = PositionArg(args, from);
        apply = v => tr.position = Vector3.LerpUnclamped(from, to, v);
    }

    /// <summary>
    /// Unlike iTween, which runs a path along a Catmull-Rom curve, this moves in straight segments,
    /// each an equal share of progress: with three points, v = 0.75 gives s = 1.5, halfway from
    /// points[1] to points[2].
    /// </summary>
    static Vector3 PathPoint(List<Vector3> points, float v)
    {
        int segments = points.Count - 1;
        if (segments < 1)
        {
            return points[0];
        }
        float s = Mathf.Clamp01(v) * segments;
        int i = Math.Min((int)s, segments - 1);
        return Vector3.LerpUnclamped(points[i], points[i + 1], s - i);
    }

    /// <summary>
    /// Unlike iTween, which tweens every material of a renderer, only the color of
    /// renderer.material changes here.
    /// </summary>
    void SetupColor()
    {
        Renderer renderer = target.GetComponent<Renderer>();
        Light light = target.GetComponent<Light>();
        Func<Color> get;
        Action<Color> set;
        if (renderer != null)
        {
            get = () => renderer.material.color;
            set = c => renderer.material.color = c;
        }
        else if (light != null)
        {
            get = () => light.color;
            set = c => light.color = c;
        }
        else
        {
            apply = v => { };
            return;
        }
        Color from = get();
        Color to = args.Contains("color") ? (Color)args["color"] : from;
        to.a = GetFloat(args, "a", to.a);
        apply = v => set(new Color(
            Mathf.LerpUnclamped(from.r, to.r, v), Mathf.LerpUnclamped(from.g, to.g, v),
            Mathf.LerpUnclamped(from.b, to.b, v), Mathf.LerpUnclamped(from.a, to.a, v)));
    }

    static float Shake(float amount)
    {
        return (float)(shakeRandom.NextDouble() * 2.0 - 1.0) * amount;
    }

    // Calls the named method on the callback target's components, as SendMessage would; a value is
    // converted to the method's parameter type (ValueTo hands floats to int handlers).
    void CallBack(string kind, object value)
    {
        if (isChild || !args.Contains(kind))
        {
            return;
        }
        GameObject to = args.Contains(kind + "target") ? (GameObject)args[kind + "target"] : target;
        if (to == null)
        {
            return;
        }
        string name = (string)args[kind];
        foreach (MonoBehaviour mb in to.GetComponents<MonoBehaviour>())
        {
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = FindMethod(t, name);
                if (m == null)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                object[] call = new object[ps.Length];
                if (ps.Length > 0)
                {
                    Type pt = ps[0].ParameterType;
                    call[0] = value == null ? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null)
                        : pt.IsInstanceOfType(value) ? value : Convert.ChangeType(value, pt);
                }
                try
                {
                    m.Invoke(mb, call);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
                break;
            }
        }
    }

    static MethodInfo FindMethod(Type t, string name)
    {
        foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (m.Name == name && m.GetParameters().Length <= 1)
            {
                return m;
            }
        }
        return null;
    }

    float Evaluate(float p)
    {
        switch (easeType)
        {
            case EaseType.linear:
                return p;
            case EaseType.easeOutQuad:
                return -p * (p - 2f);
            case EaseType.easeOutSine:
                return (float)Math.Sin(p * Math.PI / 2);
            case EaseType.easeInOutSine:
                return -0.5f * ((float)Math.Cos(Math.PI * p) - 1f);
            case EaseType.easeInExpo:
                return (float)Math.Pow(2, 10 * (p - 1));
            case EaseType.easeOutExpo:
                return 1f - (float)Math.Pow(2, -10 * p);
            case EaseType.easeInBounce:
                return 1f - Bounce(1f - p);
            case EaseType.easeOutBounce:
                return Bounce(p);
            default:
                {
                    // easeInOutBack
                    const float s = 1.70158f * 1.525f;
                    p *= 2f;
                    if (p < 1f)
                    {
                        return 0.5f * p * p * ((s + 1f) * p - s);
                    }
                    p -= 2f;
                    return 0.5f * (p * p * ((s + 1f) * p + s) + 2f);
                }
        }
    }

    static float Bounce(float p)
    {
        if (p < 1f / 2.75f)
        {
            return 7.5625f * p * p;
        }
        if (p < 2f / 2.75f)
        {
            p -= 1.5f / 2.75f;
            return 7.5625f * p * p + 0.75f;
        }
        if (p < 2.5f / 2.75f)
        {
            p -= 2.25f / 2.75f;
            return 7.5625f * p * p + 0.9375f;
        }
        p -= 2.625f / 2.75f;
        return 7.5625f * p * p + 0.984375f;
    }
}
