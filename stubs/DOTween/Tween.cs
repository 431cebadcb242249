// Stand-in for the DOTween asset (DG.Tweening): tweens advanced by the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast }

    // Grouped by three (In, Out, InOut) after Unset and Linear; Unset means the default, OutQuad.
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InBack, OutBack, InOutBack
    }

    public abstract partial class Tween
    {
        internal float duration, delay, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool ignoreTimeScale, playing = true, active = true, started, completed;
        internal object target;
        internal TweenCallback onComplete;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : delay + duration * loops;

        internal virtual void Startup() { }

        // Renders the state at time t (0..duration) within one loop.
        internal abstract void Apply(float t);

        // Moves to position p (seconds from the start, delay included); true once the end is reached.
        internal bool GoTo(float p)
        {
            if (target is UnityEngine.Object o && o == null)
            {
                active = false;
                return true;
            }
            position = p;
            if (p < delay && !started) return false;
            if (!started)
            {
                started = true;
                Startup();
            }
            bool end = p >= FullDuration - 1e-5f; // frame times summed in float may fall just short
            float q = Math.Max(0f, Math.Min(p, FullDuration) - delay);
            int loop = end ? loops - 1 : duration > 0 ? (int)(q / duration) : 0;
            float t = end ? duration : q - loop * duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = duration - t;
            Apply(t);
            if (!end) completed = false;
            else if (!completed)
            {
                completed = true;
                onComplete?.Invoke();
            }
            return end;
        }

        internal float Eased(float t)
        {
            if (duration <= 0 || t >= duration) return 1f;
            t /= duration;
            int e = ease == Ease.Unset ? (int)Ease.OutQuad : (int)ease;
            if (e == (int)Ease.Linear) return t;
            int family = (e - 2) / 3;
            switch ((e - 2) % 3)
            {
                case 0: return In(family, t);
                case 1: return 1f - In(family, 1f - t);
                default: return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
            }
        }

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t * t * t * t;
                case 4: return t * t * t * t * t;
                case 5: return t == 0 ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case 6: return 1f - (float)Math.Sqrt(1 - t * t);
                default: return t * t * (2.70158f * t - 1.70158f);
            }
        }

        internal static readonly List<Tween> running = new List<Tween>();
        static DOTweenComponent runner;

        internal static void Register(Tween t)
        {
            if (runner == null)
            {
                running.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            running.Add(t);
        }
    }

    // Advances every running tween once per frame, with scaled or unscaled time.
    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (var t in Tween.running.ToArray())
            {
                if (t.active && t.playing && t.GoTo(t.position + (t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)))
                    t.active = false;
            }
            Tween.running.RemoveAll(t => !t.active);
        }
    }

    public partial class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;

        internal override void Startup() => startup();

        internal override void Apply(float t) => apply(Eased(t));
    }

    public partial class Sequence : Tween
    {
        internal readonly List<(float start, Tween tween)> items = new List<(float, Tween)>();

        internal void Add(float start, Tween t)
        {
            Tween.running.Remove(t);
            items.Add((start, t));
            duration = Math.Max(duration, start + t.FullDuration);
        }

        internal override void Apply(float t)
        {
            foreach (var (start, tween) in items)
                if (t >= start || tween.started) tween.GoTo(Math.Max(0f, t - start));
        }
    }
}
