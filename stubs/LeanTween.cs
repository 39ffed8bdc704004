// Stand-in for LeanTween: a tween moves or scales its object to the target over that time, frame by frame,
// in scaled game time.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutBack }

public class LTDescr
{
    internal UnityEngine.Object owner;
    internal Vector3 from, to;
    internal float time, passed;
    internal Action<Vector3> apply;
    internal LeanTweenType ease = LeanTweenType.linear;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    /// <summary>Moves on by one frame; false once done or once its object is gone.</summary>
    internal bool Tick()
    {
        if (!owner) return false;
        passed += Time.deltaTime;
        float t = Math.Min(1f, passed / time);
        if (ease == LeanTweenType.easeOutBack)
        {
            float s = 1.70158f, u = t - 1f;
            t = 1f + (s + 1f) * u * u * u + s * u * u;
        }
        apply(from + (to - from) * t);
        return passed < time;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        Engine.onFrame += () => tweens.RemoveAll(t => !t.Tick());
    }

    public static LTDescr move(RectTransform rect, Vector3 to, float time) =>
        Add(new LTDescr { owner = rect, from = rect.position, to = to, time = time, apply = v => rect.position = v });

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) =>
        Add(new LTDescr { owner = gameObject, from = gameObject.transform.localScale, to = to, time = time, apply = v => gameObject.transform.localScale = v });

    static LTDescr Add(LTDescr tween)
    {
        tweens.Add(tween);
        return tween;
    }
}
