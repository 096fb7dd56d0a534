// Stand-in for iTween, a small working replacement: MoveTo and RotateTo move the named axes
// linearly, in scaled time, then send oncomplete. The ease type is accepted.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Tweens a target's position or Euler angles linearly toward the given x and y after a delay, then
/// sends oncomplete; unlike iTween, it leaves z alone and ignores the ease type.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutElastic }

    bool rotate, begun;
    Hashtable args;
    float elapsed;
    Vector3 from;

    public static Hashtable Hash(params object[] pairs)
    {
        var h = new Hashtable();
        for (int i = 0; i < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, false, args);
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, true, args);

    /// <summary>A new tween of the same kind replaces the running one.</summary>
    static void Launch(GameObject target, bool rotate, Hashtable args)
    {
        foreach (var old in target.components.OfType<iTween>().Where(t => t.rotate == rotate).ToList()) Destroy(old);
        var tween = target.AddComponent<iTween>();
        tween.rotate = rotate;
        tween.args = args;
    }

    float Get(string key) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0;

    Vector3 Value {
        get => rotate ? transform.eulerAngles : transform.position;
        set { if (rotate) transform.eulerAngles = value; else transform.position = value; }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < Get("delay")) return;
        if (!begun) { from = Value; begun = true; }
        float f = Math.Min(1, Get("time") > 0 ? (elapsed - Get("delay")) / Get("time") : 1);
        var v = from;
        if (args.ContainsKey("x")) v.x += (Get("x") - from.x) * f;
        if (args.ContainsKey("y")) v.y += (Get("y") - from.y) * f;
        Value = v;
        if (f < 1) return;
        Destroy(this);
        if (args["oncomplete"] is string method) ((GameObject)(args["oncompletetarget"] ?? gameObject)).SendMessage(method);
    }
}
