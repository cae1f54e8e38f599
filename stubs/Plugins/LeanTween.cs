// Stand-in for the LeanTween plug-in: each call that the game makes animates its property over game
// time, run by a hidden object's LateUpdate, with the chain calls (loops, eases, completion) it uses.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only some of the library's LeanTweenType values; the library's enum also has many other
/// eases, such as easeInQuad.
/// </summary>
public enum LeanTweenType { notUsed, linear, easeOutQuad, easeInOutQuart, easeOutBack, once, clamp, pingPong }

/// <summary>
/// Carries only the chain calls below; the library's LTDescr also has others, such as setDelay and
/// setEase, which this stub lacks.
/// </summary>
public class LTDescr
{
    internal GameObject target;
    internal float time, passed;
    internal bool started, backwards;
    internal int loopCount;
    internal LeanTweenType loopType = LeanTweenType.once;
    internal Func<float, float> ease = t => t;
    internal Action begin;
    internal Action<float> apply;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setRepeat(int repeat)
    {
        loopCount = repeat;
        if (loopType == LeanTweenType.once && repeat != 1) loopType = LeanTweenType.clamp;
        return this;
    }
    public LTDescr setLoopType(LeanTweenType loopType)
    {
        this.loopType = loopType;
        if (loopType == LeanTweenType.pingPong && loopCount == 0) loopCount = -1;
        return this;
    }
    public LTDescr setLoopPingPong() { return setLoopType(LeanTweenType.pingPong); }
    /// <summary>Back and forth that many times, -1 for ever.</summary>
    public LTDescr setLoopPingPong(int loops) { setLoopType(LeanTweenType.pingPong); loopCount = loops * 2; return this; }
    public LTDescr setLoopOnce() { loopType = LeanTweenType.once; return this; }
    public LTDescr setEaseOutQuad() { ease = t => 1 - (1 - t) * (1 - t); return this; }
    public LTDescr setEaseInOutQuart()
    {
        ease = t => t < 0.5f ? 8 * t * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 4) / 2;
        return this;
    }
    public LTDescr setEaseOutBack()
    {
        ease = t => 1 + 2.70158f * (float)Math.Pow(t - 1, 3) + 1.70158f * (t - 1) * (t - 1);
        return this;
    }

    // Advances by dt; true once the tween has ended.
    internal bool Step(float dt)
    {
        if (!target) return true;
        if (!started) { started = true; begin?.Invoke(); }
        passed += dt;
        bool end = passed >= time;
        float ratio = time <= 0 ? 1 : Mathf.Clamp01(passed / time);
        apply(ease(backwards ? 1 - ratio : ratio));
        if (!end) return false;
        if (loopType == LeanTweenType.once || loopCount == 0 || loopCount == 1) return true;
        if (loopCount > 1) loopCount--;
        passed = 0;
        if (loopType == LeanTweenType.pingPong) backwards = !backwards;
        return false;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Action begin, Action<float> apply)
    {
        if (!runner)
        {
            var go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        var tween = new LTDescr { target = target, time = time, begin = begin, apply = apply };
        runner.tweens.Add(tween);
        return tween;
    }

    void LateUpdate()
    {
        foreach (var tween in tweens.ToList())
        {
            bool ended;
            try { ended = tween.Step(Time.deltaTime); }
            catch (Exception e) { Debug.LogException(e); ended = true; }
            if (!ended) continue;
            tweens.Remove(tween);
            if (tween.target && tween.onComplete != null)
            {
                try { tween.onComplete(); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    static LTDescr Vector(GameObject go, float time, Func<Vector3> get, Action<Vector3> set, Vector3 to)
    {
        Vector3 from = Vector3.zero;
        return Add(go, time, () => from = get(), r => set(Vector3.Lerp(from, to, r)));
    }

    static LTDescr Number(GameObject go, float time, Func<float> get, Action<float> set, float to)
    {
        float from = 0;
        return Add(go, time, () => from = get(), r => set(from + (to - from) * r));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        return Vector(gameObject, time, () => t.position, v => t.position = v, to);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        return Vector(gameObject, time, () => t.localPosition, v => t.localPosition = v, to);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform;
        return Number(gameObject, time, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), to);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform;
        return Number(gameObject, time, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), to);
    }

    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform;
        return Number(gameObject, time, () => t.localPosition.z, v => t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, v), to);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        return Vector(gameObject, time, () => t.localScale, v => t.localScale = v, to);
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform;
        Vector3 e = Vector3.zero;
        return Number(gameObject, time, () => (e = t.localEulerAngles).z, v => t.localEulerAngles = new Vector3(e.x, e.y, v), to);
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform;
        Vector3 e = Vector3.zero;
        return Number(gameObject, time, () => (e = t.localEulerAngles).y, v => t.localEulerAngles = new Vector3(e.x, v, e.z), to);
    }

    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        var t = gameObject.transform;
        Quaternion from = Quaternion.identity;
        return Add(gameObject, time, () => from = t.localRotation, r => t.localRotation = from * Quaternion.AngleAxis(add * r, axis));
    }

    // A curve through the points, the first and last only steering it.
    public static LTDescr moveSplineLocal(GameObject gameObject, Vector3[] to, float time)
    {
        var t = gameObject.transform;
        return Add(gameObject, time, null, r =>
        {
            int segments = to.Length - 3;
            float f = r * segments;
            int i = Math.Min((int)f, segments - 1);
            float u = f - i;
            Vector3 p0 = to[i], p1 = to[i + 1], p2 = to[i + 2], p3 = to[i + 3];
            t.localPosition = 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
        });
    }

    static LTDescr Alpha<T>(GameObject go, float time, float to, Func<T, Color> get, Action<T, Color> set) where T : Component
    {
        var all = new List<T>();
        Collect(go.transform, all);
        Func<float> own = () => { var c = all.FirstOrDefault(); return c == null ? 1 : get(c).a; };
        return Number(go, time, own, a => { foreach (var c in all) { var k = get(c); k.a = a; set(c, k); } }, to);
    }

    static void Collect<T>(Transform t, List<T> all) where T : Component
    {
        var own = t.gameObject.GetComponent<T>();
        if (own != null) all.Add(own);
        for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), all);
    }

    /// <summary>The alpha of the sprites of the object and its children.</summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        return Alpha<SpriteRenderer>(gameObject, time, to, s => s.color, (s, c) => s.color = c);
    }

    /// <summary>The alpha of the UI graphics of the object and its children.</summary>
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        return Alpha<Graphic>(rectTrans.gameObject, time, to, g => g.color, (g, c) => g.color = c);
    }

    public static LTDescr alphaText(RectTransform rectTransform, float to, float time)
    {
        return Alpha<Text>(rectTransform.gameObject, time, to, g => g.color, (g, c) => g.color = c);
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        return Number(canvasGroup.gameObject, time, () => canvasGroup.alpha, a => canvasGroup.alpha = a, to);
    }

    public static void cancel(GameObject gameObject)
    {
        if (runner) runner.tweens.RemoveAll(t => t.target == gameObject);
    }
}
