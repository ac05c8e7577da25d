// Stand-in for iTween (the tweening plug-in): MoveTo, MoveBy and RotateBy run on their object over
// "time" after "delay", linearly whatever "easetype" says, repeat with "looptype" loop or pingPong,
// and call the "oncomplete" handler with the object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    // Which way the object moves along x: 1 right, 2 left (0 until it moves), as the game reads it.
    public int winding;

    Vector3[] points;
    bool rotate, local;
    float time, delay, elapsed;
    string loopType;
    Delegate onComplete;

    // Pairs of key and value; keys match whatever their case, as in iTween.
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return hash;
    }

    // Moves to "position", or along "path" from its first point ("movetopath" false, as the game
    // passes it); "islocal" uses the parent's space.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = args["islocal"] is bool islocal && islocal;
        Vector3 from = local ? target.transform.localPosition : target.transform.position;
        Launch(target, args, false, local, args["path"] as Vector3[] ?? new[] { from, (Vector3)args["position"] });
    }

    // Moves by "x", "y" and "z".
    public static void MoveBy(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.position;
        Launch(target, args, false, false, new[] { from, from + Amount(args) });
    }

    // Turns by "x", "y" and "z" whole turns (0.25 is 90 degrees).
    public static void RotateBy(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.localEulerAngles;
        Launch(target, args, true, true, new[] { from, from + Amount(args) * 360 });
    }

    static Vector3 Amount(Hashtable args) { return new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0)); }

    static float Number(Hashtable args, string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    static void Launch(GameObject target, Hashtable args, bool rotate, bool local, Vector3[] points)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.points = points;
        tween.rotate = rotate;
        tween.local = local;
        tween.time = Number(args, "time", 1);
        tween.delay = Number(args, "delay", 0);
        tween.loopType = (args["looptype"] ?? "none").ToString().ToLowerInvariant();
        tween.onComplete = args["oncomplete"] as Delegate;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        float progress = time > 0 ? (elapsed - delay) / time : 1;
        bool done = loopType == "none" && progress >= 1;
        if (loopType == "loop") progress %= 1;
        else if (loopType == "pingpong" && (progress %= 2) > 1) progress = 2 - progress;
        Set(PointAt(Mathf.Min(progress, 1)));
        if (!done) return;
        Destroy(this);
        if (onComplete != null) onComplete.DynamicInvoke(gameObject);
    }

    // The point at that share of the path's length, the path running straight between its points.
    Vector3 PointAt(float progress)
    {
        float length = 0;
        for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
        float left = progress * length;
        for (int i = 1; i < points.Length; i++)
        {
            float segment = Vector3.Distance(points[i - 1], points[i]);
            if (left <= segment && segment > 0) return Vector3.Lerp(points[i - 1], points[i], left / segment);
            left -= segment;
        }
        return points[points.Length - 1];
    }

    void Set(Vector3 value)
    {
        if (rotate)
        {
            transform.localEulerAngles = value;
            return;
        }
        Vector3 before = local ? transform.localPosition : transform.position;
        if (local) transform.localPosition = value;
        else transform.position = value;
        if (value.x != before.x) winding = value.x > before.x ? 1 : 2;
    }
}
