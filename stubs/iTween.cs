// Stand-in for the iTween animation library: MoveTo and ScaleTo really move and scale the object
// over "time" with the given "easetype"; Hash builds the argument table.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only three ease types exist here, while the library defines many more, such as quadratic and
    /// bounce curves.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeOutExpo,
        easeInOutExpo
    }

    string _kind;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "position", args);

    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        // A new tween of the same kind replaces the running one, as the library does.
        foreach (var old in target._components.OfType<iTween>().Where(t => t._kind == kind).ToList())
        {
            EngineHost.Routines.RemoveAll(r => r.Owner == old);
            Destroy(old);
        }
        var tween = target.AddComponent<iTween>();
        tween._kind = kind;
        tween.StartCoroutine(tween.Run(args));
    }

    IEnumerator Run(Hashtable args)
    {
        var local = args["isLocal"] is bool b && b;
        var time = Convert.ToSingle(args["time"] ?? 1f);
        var ease = args["easetype"] is EaseType e ? e : EaseType.easeOutExpo;
        var target = (Vector3)args[_kind];
        var start = _kind == "scale" ? transform.localScale : local ? transform.localPosition : transform.position;
        var elapsed = 0f;
        while (true)
        {
            elapsed += Time.deltaTime;
            var value = Vector3.LerpUnclamped(start, target, Ease(ease, time > 0f ? Mathf.Clamp01(elapsed / time) : 1f));
            if (_kind == "scale")
            {
                transform.localScale = value;
            }
            else if (local)
            {
                transform.localPosition = value;
            }
            else
            {
                transform.position = value;
            }
            if (elapsed >= time)
            {
                break;
            }
            yield return null;
        }
        Destroy(this);
    }

    static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeOutExpo:
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            case EaseType.easeInOutExpo:
                if (t <= 0f || t >= 1f)
                {
                    return t;
                }
                return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
        }
        return t;
    }
}
