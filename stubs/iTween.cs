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

    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, Scale, Value, Fade }

    Kind kind;
    Hashtable args;
    float time, delay, elapsed;
    LoopType loopType;
    bool isLocal, isFloat, begun, done, forward = true;
    Vector3 fromV, toV;
    float fromF, toF;

    /// <summary>Pairs up key, value, key, value... into a table whose string keys are case-blind.</summary>
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
            throw new ArgumentException("iTween.Hash needs key/value pairs.");
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Tweens position (or localPosition with "islocal") to "position" and/or "x", "y", "z".</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

    /// <summary>Tweens localScale to "scale" and/or "x", "y", "z".</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

    /// <summary>Tweens a float or Vector3 from "from" to "to", sending "onupdate" with each value.</summary>
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

    /// <summary>Tweens the alpha of the object's Image colour (else its CanvasGroup) to "alpha"
    /// (or "amount" / "to"), from "from" if given, else from the current alpha.</summary>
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
        if (target == null) throw new ArgumentNullException(nameof(target));
        Hashtable blind = new Hashtable(StringComparer.OrdinalIgnoreCase);
        if (args != null)
            foreach (DictionaryEntry e in args) blind[e.Key] = e.Value;

        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = blind;
        tween.time = ToFloat(blind["time"], 1f);
        tween.delay = ToFloat(blind["delay"], 0f);
        tween.isLocal = blind["islocal"] is bool local && local;
        object loop = blind["looptype"];
        if (loop is LoopType lt) tween.loopType = lt;
        else if (loop is string s && Enum.TryParse(s, true, out LoopType parsed)) tween.loopType = parsed;
    }

    void Update()
    {
        if (done) return;
        float dt = Time.deltaTime;
        if (!begun)
        {
            delay -= dt;
            if (delay > 0f) return;
            dt = -delay;  // the part of this frame left after the delay
            Begin();
        }
        elapsed += dt;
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
                fromV = isLocal ? tr.localPosition : tr.position;
                toV = Components(ToVector(args["position"], fromV, !isLocal), fromV);
                break;
            case Kind.Scale:
                fromV = tr.localScale;
                toV = Components(ToVector(args["scale"], fromV, false, true), fromV);
                break;
            case Kind.Fade:
                fromF = args.ContainsKey("from") ? ToFloat(args["from"], 0f) : GetAlpha();
                toF = ToFloat(args["alpha"] ?? args["amount"] ?? args["to"], 0f);
                break;
            case Kind.Value:
                isFloat = !(args["from"] is Vector3);
                if (isFloat) { fromF = ToFloat(args["from"], 0f); toF = ToFloat(args["to"], 0f); }
                else { fromV = (Vector3)args["from"]; toV = ToVector(args["to"], fromV, false); }
                break;
        }
        Send(gameObject, "onstart");
    }

    void Apply(float t)
    {
        switch (kind)
        {
            case Kind.Move:
                if (isLocal) transform.localPosition = Vector3.Lerp(fromV, toV, t);
                else transform.position = Vector3.Lerp(fromV, toV, t);
                break;
            case Kind.Scale:
                transform.localScale = Vector3.Lerp(fromV, toV, t);
                break;
            case Kind.Fade:
                SetAlpha(Mathf.Lerp(fromF, toF, t));
                break;
        }
        if (kind == Kind.Value)
            Send(gameObject, "onupdate", isFloat ? (object)Mathf.Lerp(fromF, toF, t) : Vector3.Lerp(fromV, toV, t));
        else
            Send(gameObject, "onupdate");
    }

    float GetAlpha()
    {
        Image image = GetComponent<Image>();
        if (image != null) return image.color.a;
        CanvasGroup group = GetComponent<CanvasGroup>();
        return group != null ? group.alpha : 1f;
    }

    void SetAlpha(float a)
    {
        Image image = GetComponent<Image>();
        if (image != null)
        {
            Color c = image.color;
            c.a = a;
            image.color = c;
            return;
        }
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null) group.alpha = a;
    }

    /// <summary>SendMessage(name[, value]) to key+"target" (default: the tweened object);
    /// without a value, key+"params" is sent if given.</summary>
    void Send(GameObject self, string key, object value = null)
    {
        if (!(args[key] is string method) || method.Length == 0) return;
        object t = args[key + "target"];
        GameObject target = t is GameObject go ? go : t is Component c ? c.gameObject : self;
        if (target == null) return;
        if (value == null && args.ContainsKey(key + "params")) value = args[key + "params"];
        if (value != null) target.SendMessage(method, value);
        else target.SendMessage(method);
    }

    /// <summary>Overrides single axes with the "x", "y", "z" keys.</summary>
    Vector3 Components(Vector3 v, Vector3 current)
    {
        if (args.ContainsKey("x")) v.x = ToFloat(args["x"], current.x);
        if (args.ContainsKey("y")) v.y = ToFloat(args["y"], current.y);
        if (args.ContainsKey("z")) v.z = ToFloat(args["z"], current.z);
        return v;
    }

    static Vector3 ToVector(object value, Vector3 fallback, bool world, bool scale = false)
    {
        if (value is Vector3 v) return v;
        Transform tr = value is Transform t ? t : value is GameObject go ? go.transform : null;
        if (tr == null) return fallback;
        return scale ? tr.localScale : world ? tr.position : tr.localPosition;
    }

    static float ToFloat(object value, float fallback)
    {
        return value == null ? fallback : Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
