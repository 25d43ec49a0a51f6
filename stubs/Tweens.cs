// Stand-in for DOTween (DG.Tweening) and iTween: a tween moves or scales its target over the frames
// of the engine stand-in's loop, lands on the end value when its time is up, then calls its
// completion (DOTween's OnComplete; iTween's "onComplete" method by name on "onCompleteTarget").
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InCubic, OutCubic, InOutBack, OutBack, InSine, OutSine }

    public delegate void TweenCallback();

    public class Tween : Core.ABSSequentiable
    {
        internal TweenCallback onComplete;
        /// <summary>
        /// The ease is stored but never used: every tween here moves linearly, while DOTween
        /// applies the chosen ease, or its default one when none is set.
        /// </summary>
        internal Ease ease;
    }

    public class Tweener : Tween
    {
        internal Tweener(Func<float, bool> apply, float duration)
        {
            float elapsed = 0;
            Engine.AddStepper(() =>
            {
                elapsed += Time.deltaTime;
                bool alive = apply(duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration));
                if (!alive) return true;
                if (elapsed < duration) return false;
                onComplete?.Invoke();
                return true;
            }, null);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return new Tweener(t =>
            {
                if (!target) return false;
                target.position = Vector3.Lerp(start, endValue, t);
                return true;
            }, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}

namespace DG.Tweening.Core { public abstract class ABSSequentiable { } }

public class iTween
{
    public enum EaseType { linear, easeInSine, easeOutSine, easeInOutSine, easeOutBack, easeInBack, spring }

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return h;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Vector3 start = target.transform.localScale, end = (Vector3)args["scale"];
        Run(target, args, t => target.transform.localScale = Vector3.Lerp(start, end, t));
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Vector3 start = target.transform.position;
        Run(target, Hash("time", time), t => target.transform.position = Vector3.Lerp(start, position, t));
    }

    public static void MoveFrom(GameObject target, Vector3 position, float time)
    {
        Vector3 end = target.transform.position;
        target.transform.position = position;
        Run(target, Hash("time", time), t => target.transform.position = Vector3.Lerp(position, end, t));
    }

    /// <summary>
    /// easeType and the other options are not read, so the motion is linear; iTween eases with
    /// easeOutExpo by default.
    /// </summary>
    static void Run(GameObject target, Hashtable args, Action<float> apply)
    {
        float duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        float delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        float elapsed = -delay;
        Engine.AddStepper(() =>
        {
            if (!target) return true;
            elapsed += Time.deltaTime;
            if (elapsed < 0) return false;
            apply(duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration));
            if (elapsed < duration) return false;
            if (args["oncomplete"] is string method)
            {
                var receiver = args["oncompletetarget"] as GameObject ?? target;
                if (receiver) receiver.SendMessage(method, args["oncompleteparams"]);
            }
            return true;
        }, null);
    }
}
