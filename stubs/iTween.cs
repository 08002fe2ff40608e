// A small working replacement for the iTween tweening plug-in, written for this project from its
// callers; it is not the plug-in. Each tween is a component on its target, so it stops with it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutCirc, easeInCubic }

    Hashtable args;
    // Called once the delay is over; it reads where the target stands and returns the step.
    Func<Action<float>> begin;
    Action<float> step;
    int frames;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        float from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]);
        Add(target, args, () => t => target.SendMessage((string)args["onupdate"], from + (to - from) * t));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Add(target, args, () =>
        {
            Vector3 from = target.transform.localScale, to = (Vector3)args["scale"];
            return t => target.transform.localScale = from + (to - from) * t;
        });
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Add(target, Hash("time", time), () =>
        {
            Vector3 from = target.transform.position;
            return t => target.transform.position = from + (position - from) * t;
        });
    }

    public static void FadeTo(GameObject target, float alpha, float time)
    {
        var sprite = target.GetComponent<SpriteRenderer>();
        Add(target, Hash("time", time), () =>
        {
            float from = sprite.color.a;
            return t => sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, from + (alpha - from) * t);
        });
    }

    static void Add(GameObject target, Hashtable args, Func<Action<float>> begin)
    {
        var tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.begin = begin;
    }

    void Update()
    {
        float elapsed = ++frames * Time.deltaTime;
        float delay = Convert.ToSingle(args["delay"] ?? 0f);
        if (elapsed < delay)
        {
            return;
        }
        step ??= begin();
        // A missing "time" reads as 0, so the tween jumps to its end almost at once, where iTween
        // defaults to one second.
        float t = Math.Min(1, (elapsed - delay) / Convert.ToSingle(args["time"]));
        if (args["easetype"] is EaseType.easeOutCirc)
        {
            step(MathF.Sqrt(1 - (t - 1) * (t - 1)));
        }
        else
        {
            // Any other ease is linear here; iTween's own default ease is easeOutExpo.
            step(args["easetype"] is EaseType.easeInCubic ? t * t * t : t);
        }
        if (t >= 1)
        {
            gameObject.components.Remove(this);
            if (args["oncomplete"] is string method)
            {
                gameObject.SendMessage(method, null);
            }
        }
    }
}
