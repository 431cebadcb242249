// Stand-in for the DOTween asset (DG.Tweening): tweens advanced by the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Restart and Yoyo exist in this stub; DOTween also has Incremental, which adds each
    /// loop's change on top of the last.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// Only Fast exists in this stub; DOTween also has FastBeyond360, WorldAxisAdd and
    /// LocalAxisAdd.
    /// </summary>
    public enum RotateMode { Fast }

    // Unset means the default, OutQuad.
    public enum Ease { Unset, OutQuad }

    public abstract partial class Tween
    {
        internal float duration, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool ignoreTimeScale, active = true, started, completed;
        internal object target;
        internal TweenCallback onComplete;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal virtual void Startup() { }

        // Renders the state at time t (0..duration) within one loop.
        internal abstract void Apply(float t);

        // Moves to position p (seconds from the start); true once the end is reached.
        internal bool GoTo(float p)
        {
            if (target is UnityEngine.Object o && o == null)
            {
                active = false;
                return true;
            }
            position = p;
            if (!started)
            {
                started = true;
                Startup();
            }
            bool end = p >= FullDuration - 1e-5f; // frame times summed in float may fall just short
            float q = Math.Max(0f, Math.Min(p, FullDuration));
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

        // Every Ease is OutQuad.
        internal float Eased(float t)
        {
            if (duration <= 0 || t >= duration) return 1f;
            t /= duration;
            return t * (2f - t);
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
                if (t.active && t.GoTo(t.position + (t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)))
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
