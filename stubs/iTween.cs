// Stand-in for the iTween plug-in (not on NuGet): a small tween component written from what the
// game's scripts call. Each tween adds an iTween component to the object; its Update moves the value
// by Time.deltaTime, linearly whatever the ease type, then sends the callbacks with SendMessage.
// Hash keys are read case-blind.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    public enum LoopType { loop, pingPong }

    enum Kind { Move, Scale, Value, Fade }

    Kind kind;
    Hashtable args;
    float time, elapsed;
    LoopType? loopType;
    bool begun, done, forward = true;
    Vector3 fromV, toV;
    float fromF, toF;

    /// <summary>Pairs up key, value, key, value... into a table whose string keys are case-blind.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Tweens position to "position".</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

    /// <summary>Tweens localScale to "scale".</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

    /// <summary>Tweens a float from "from" to "to", sending "onupdate" with each value.</summary>
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

    /// <summary>Tweens the alpha of the object's Image colour from the current alpha to "alpha".</summary>
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade); }

    /// <summary>Removes every tween on the object, without callbacks.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.done = true;
            Destroy(tween);
        }
    }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.time = (float)args["time"];
        tween.loopType = args["looptype"] as LoopType?;
    }

    void Update()
    {
        if (done) return;
        if (!begun) Begin();
        elapsed += Time.deltaTime;
        float t = time - elapsed <= 1e-4f ? 1f : Mathf.Clamp01(elapsed / time);  // tolerates float drift
        Apply(forward ? t : 1f - t);
        if (t < 1f) return;

        if (loopType == LoopType.loop) { elapsed = 0f; Apply(0f); return; }
        if (loopType == LoopType.pingPong) { elapsed = 0f; forward = !forward; return; }

        done = true;
        GameObject self = gameObject;
        Destroy(this);
        Send(self, "oncomplete");
    }

    /// <summary>Reads start and end values; the newest Move/Scale/Fade on an object replaces older ones.</summary>
    void Begin()
    {
        begun = true;
        if (kind != Kind.Value)
            foreach (iTween other in gameObject.GetComponents<iTween>())
                if (other != this && other.kind == kind && other.begun && !other.done)
                {
                    other.done = true;
                    Destroy(other);
                }

        Transform tr = transform;
        switch (kind)
        {
            case Kind.Move:
                fromV = tr.position;
                toV = (Vector3)args["position"];
                break;
            case Kind.Scale:
                fromV = tr.localScale;
                toV = (Vector3)args["scale"];
                break;
            case Kind.Fade:
                fromF = GetComponent<Image>().color.a;
                toF = (float)args["alpha"];
                break;
            case Kind.Value:
                fromF = (float)args["from"];
                toF = (float)args["to"];
                break;
        }
    }

    void Apply(float t)
    {
        switch (kind)
        {
            case Kind.Move:
                transform.position = Vector3.Lerp(fromV, toV, t);
                break;
            case Kind.Scale:
                transform.localScale = Vector3.Lerp(fromV, toV, t);
                break;
            case Kind.Fade:
                SetAlpha(Mathf.Lerp(fromF, toF, t));
                break;
            case Kind.Value:
                Send(gameObject, "onupdate", Mathf.Lerp(fromF, toF, t));
                break;
        }
    }

    void SetAlpha(float a)
    {
        Image image = GetComponent<Image>();
        Color c = image.color;
        c.a = a;
        image.color = c;
    }

    /// <summary>SendMessage(name, value) to key+"target" (default: the tweened object);
    /// without a value, key+"params" is sent, if given.</summary>
    void Send(GameObject self, string key, object value = null)
    {
        if (!(args[key] is string method)) return;
        GameObject target = args[key + "target"] as GameObject ?? self;
        target.SendMessage(method, value ?? args[key + "params"]);
    }
}
