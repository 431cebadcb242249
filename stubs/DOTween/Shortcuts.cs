// Stand-in for the DOTween asset (DG.Tweening): DOTween.To, DOVirtual, the shortcuts and settings the game uses.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    // Only imported by the scripts; a namespace exists for them only while it holds a type.
    internal static class NamespaceMarker { }
}

namespace DG.Tweening
{
    public static partial class DOTween
    {
        public static Sequence Sequence()
        {
            var s = new Sequence();
            Tween.Register(s);
            return s;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(setter.Target, () => getter(), v => setter(v), Lerp, endValue, duration);

        // The start value is read when the tween starts; Apply gets the eased 0..1 value.
        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, Func<T, T, float, T> lerp, T end, float duration)
        {
            T start = default;
            var t = new Tweener { target = target, duration = duration };
            t.startup = () => start = get();
            t.apply = e => set(lerp(start, end, e));
            Tween.Register(t);
            return t;
        }

        internal static float Lerp(float a, float b, float e) => a * (1f - e) + b * e;
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float e) => a * (1f - e) + b * e;
        internal static Quaternion Lerp(Quaternion a, Quaternion b, float e) => e >= 1f ? b : Quaternion.Slerp(a, b, e);
    }

    public static partial class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = new Tweener { duration = delay, ignoreTimeScale = ignoreTimeScale, onComplete = callback, startup = () => { }, apply = e => { } };
            Tween.Register(t);
            return t;
        }
    }

    public static partial class ShortcutExtensions
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration) =>
            DOTween.Make(target, () => target.volume, v => target.volume = v, DOTween.Lerp, endValue, duration);

        /// <summary>
        /// The snapping argument is ignored in this stub, unlike DOTween, where true rounds the
        /// moved values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.Make(target, () => target.position, v => target.position = v, DOTween.Lerp, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            DOTween.Make(target, () => target.position.y, v => { var p = target.position; p.y = v; target.position = p; }, DOTween.Lerp, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(target, () => target.localPosition, v => target.localPosition = v, DOTween.Lerp, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            DOTween.Make(target, () => target.localPosition.y, v => { var p = target.localPosition; p.y = v; target.localPosition = p; }, DOTween.Lerp, endValue, duration);

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration) =>
            DOTween.Make(target, () => target.localPosition.z, v => { var p = target.localPosition; p.z = v; target.localPosition = p; }, DOTween.Lerp, endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Make(target, () => target.rotation, v => target.rotation = v, DOTween.Lerp, Quaternion.Euler(endValue), duration);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(target, () => target.localRotation, v => target.localRotation = v, DOTween.Lerp, Quaternion.Euler(endValue), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(target, () => target.localScale, v => target.localScale = v, DOTween.Lerp, endValue, duration);

        // Swings the scale towards start + punch and back `vibrato` half-waves, each smaller than the one
        // before; the backward swings are scaled by elasticity. It ends on the start scale.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            DOTween.Make(target, () => target.localScale, v => target.localScale = v, (a, b, e) =>
            {
                if (e >= 1f) return a;
                int n = Math.Max(1, vibrato);
                float wave = (float)Math.Sin(Math.PI * n * e) * (1f - (float)Math.Floor(e * n) / n);
                return a + punch * (wave < 0 ? wave * elasticity : wave);
            }, Vector3.zero, duration);
    }

    public static partial class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.duration, t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Add(s.items.Count > 0 ? s.items[s.items.Count - 1].start : 0f, t);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // Every Ease eases as OutQuad (Tween.Eased).
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static partial class TweenExtensions
    {
        // Killing a missing tween does nothing; with complete, the tween first jumps to its end.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete && t.loops >= 0) t.GoTo(t.FullDuration);
            t.active = false;
            Tween.running.Remove(t);
        }

        // Tweens play from the start, as with DOTween's default autoPlay.
        public static T Play<T>(this T t) where T : Tween => t;
    }

    // DOTween Pro's inspector-configured tween component (only the kinds below). DORestart rewinds to the
    // start values of the first run and plays again.
    public partial class DOTweenAnimation : MonoBehaviour
    {
        public enum AnimationType { LocalMove, LocalRotate, Scale, PunchScale }

        public AnimationType animationType;
        public Vector3 endValueV3;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;

        Tween tween;

        public void DORestart()
        {
            if (tween != null)
            {
                tween.Kill();
                if (tween.started) tween.Apply(0f);
            }
            var t = transform;
            tween = animationType == AnimationType.LocalMove ? t.DOLocalMove(endValueV3, duration)
                : animationType == AnimationType.LocalRotate ? t.DOLocalRotate(endValueV3, duration)
                : animationType == AnimationType.Scale ? t.DOScale(endValueV3, duration)
                : t.DOPunchScale(endValueV3, duration);
            tween.SetEase(easeType).SetLoops(loops, loopType);
        }
    }
}
