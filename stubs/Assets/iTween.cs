// Stand-in for the iTween tweening library: each call adds a tween component to the target object that
// moves, rotates or scales its transform over time in Update (scaled time unless "ignoretimescale"), then
// sends "oncomplete" (with "oncompleteparams") to "oncompletetarget" or the target. Arguments come as
// key/value pairs from Hash; keys are not case-sensitive. A new tween of the same kind on an object
// replaces the running one. Paths are followed as straight lines from point to point.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only three of the library's many ease curves exist here; a curve given by a name string that
    /// is not one of these three finds no match and falls back to linear.
    /// </summary>
    public enum EaseType { linear, easeInOutCubic, easeInOutSine }
    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, Rotate, Scale, Punch }

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        if (args == null) return table;
        if (args.Length % 2 != 0) Debug.LogError("iTween.Hash: odd number of arguments; the last one is ignored");
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
    public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.Punch); }

    // An editor gizmo in the library; there is no editor view here, so nothing is drawn.
    public static void DrawPath(Transform[] path) { }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null) return;
        bool rotates = kind == Kind.Rotate || kind == Kind.Punch;
        foreach (var running in target.GetComponents<iTween>())
        {
            bool runningRotates = running.kind == Kind.Rotate || running.kind == Kind.Punch;
            if (running.stopped || (running.kind != kind && !(rotates && runningRotates))) continue;
            running.stopped = true;
            Destroy(running);
        }
        var tween = target.AddComponent<iTween>();
        tween.Setup(kind, args);
    }

    Kind kind;
    Hashtable args;
    bool stopped, begun, reverse, isLocal, ignoreTimeScale;
    float time, delay, elapsed;
    EaseType ease;
    LoopType loopType;
    Vector3 from, to;
    Vector3[] points;

    void Setup(Kind kind, Hashtable given)
    {
        this.kind = kind;
        args = new Hashtable();
        if (given != null)
            foreach (DictionaryEntry e in given) args[e.Key.ToString().ToLowerInvariant()] = e.Value;
        isLocal = GetBool("islocal");
        ignoreTimeScale = GetBool("ignoretimescale");
        delay = GetFloat("delay", 0f);
        // Without an "easetype" key a tween here runs linear, while the library's default curve is
        // easeOutExpo.
        ease = GetEnum("easetype", EaseType.linear);
        loopType = GetEnum("looptype", LoopType.none);
        if (delay <= 0f) Begin();
    }

    void Begin()
    {
        begun = true;
        var t = transform;
        switch (kind)
        {
            case Kind.Move:
                from = isLocal ? t.localPosition : t.position;
                var path = new List<Vector3> { from };
                if (args["path"] is Transform[])
                {
                    foreach (var p in (Transform[])args["path"])
                        if (p != null) path.Add(isLocal ? p.localPosition : p.position);
                }
                else if (args["path"] is Vector3[]) path.AddRange((Vector3[])args["path"]);
                else path.Add(TargetVector("position", from, false));
                points = path.ToArray();
                break;
            case Kind.Scale:
                from = t.localScale;
                to = TargetVector("scale", from, true);
                points = new[] { from, to };
                break;
            case Kind.Rotate:
                from = t.localEulerAngles;
                to = from + Amount() * 360f;
                break;
            case Kind.Punch:
                from = t.localEulerAngles;
                to = Amount();
                break;
        }
        time = GetFloat("time", -1f);
        if (time < 0f)
        {
            float speed = GetFloat("speed", 0f);
            time = speed > 0f && points != null ? Length(points) / speed : 1f;
        }
    }

    void Update()
    {
        if (stopped) return;
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!begun)
        {
            delay -= dt;
            if (delay > 0f) return;
            Begin();
            dt = -delay;
        }
        elapsed += dt;
        float t = time <= 0f ? 1f : Math.Min(1f, elapsed / time);
        Apply(reverse ? 1f - t : t);
        if (t < 1f) return;

        if (loopType == LoopType.loop) { elapsed = 0f; return; }
        if (loopType == LoopType.pingPong) { elapsed = 0f; reverse = !reverse; return; }

        stopped = true;
        Destroy(this);
        var message = args["oncomplete"] as string;
        if (string.IsNullOrEmpty(message)) return;
        var receiver = args["oncompletetarget"] as GameObject;
        if (receiver == null) receiver = gameObject;
        if (receiver == null) return;
        if (args.ContainsKey("oncompleteparams"))
            receiver.SendMessage(message, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        else
            receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
    }

    void Apply(float t)
    {
        var tr = transform;
        switch (kind)
        {
            case Kind.Move:
                var p = Along(points, Ease(t));
                if (isLocal) tr.localPosition = p; else tr.position = p;
                break;
            case Kind.Scale:
                tr.localScale = Lerp(from, to, Ease(t));
                break;
            case Kind.Rotate:
                tr.localEulerAngles = Lerp(from, to, Ease(t));
                break;
            case Kind.Punch:
                // A swing out to the full amount that dies away, ending back where it started.
                float swing = t >= 1f ? 0f : MathF.Sin(t * MathF.PI * 6f) * (1f - t);
                tr.localEulerAngles = from + to * swing;
                break;
        }
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.easeInOutCubic:
                return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 3f) / 2f;
            case EaseType.easeInOutSine:
                return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
            default:
                return t;
        }
    }

    // "key" as a Vector3 or a Transform (its position, or local scale for a scale); otherwise the
    // current value with any of "x", "y", "z" replaced.
    Vector3 TargetVector(string key, Vector3 current, bool scale)
    {
        var value = args[key];
        if (value is Vector3) return (Vector3)value;
        var tr = value as Transform;
        if (tr != null) return scale ? tr.localScale : (isLocal ? tr.localPosition : tr.position);
        return new Vector3(GetFloat("x", current.x), GetFloat("y", current.y), GetFloat("z", current.z));
    }

    Vector3 Amount()
    {
        var value = args["amount"];
        if (value is Vector3) return (Vector3)value;
        return new Vector3(GetFloat("x", 0f), GetFloat("y", 0f), GetFloat("z", 0f));
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    static float Distance(Vector3 a, Vector3 b)
    {
        float dx = b.x - a.x, dy = b.y - a.y, dz = b.z - a.z;
        return MathF.Sqrt(dx * dx + dy * dy + dz * dz);
    }

    static float Length(Vector3[] path)
    {
        float total = 0f;
        for (int i = 1; i < path.Length; i++) total += Distance(path[i - 1], path[i]);
        return total;
    }

    // The point a fraction t of the way along the path's length.
    static Vector3 Along(Vector3[] path, float t)
    {
        if (path.Length == 1) return path[0];
        float total = Length(path);
        if (total <= 0f) return path[path.Length - 1];
        float left = t * total;
        for (int i = 1; i < path.Length; i++)
        {
            float segment = Distance(path[i - 1], path[i]);
            if (left <= segment && segment > 0f) return Lerp(path[i - 1], path[i], left / segment);
            left -= segment;
        }
        return path[path.Length - 1];
    }

    bool GetBool(string key)
    {
        var v = args[key];
        return v != null && Convert.ToBoolean(v, CultureInfo.InvariantCulture);
    }

    float GetFloat(string key, float fallback)
    {
        var v = args[key];
        return v == null ? fallback : Convert.ToSingle(v, CultureInfo.InvariantCulture);
    }

    T GetEnum<T>(string key, T fallback) where T : struct
    {
        var v = args[key];
        if (v is T) return (T)v;
        T parsed;
        if (v is string && Enum.TryParse((string)v, true, out parsed)) return parsed;
        return fallback;
    }
}
