// Stand-in for the DOTween tweening library (DG.Tweening): real tweens of positions, scales,
// rotations and sprite alpha, advanced every frame by a hidden runner object of their own.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        OutExpo,
        OutBack
    }

    public enum RotateMode
    {
        // Takes the short way on each axis (never more than 180 degrees).
        Fast,
        // Turns through the whole angle between the start and the end.
        FastBeyond360
    }

    public abstract class Tween
    {
        internal Ease ease;
        internal float delay;
        internal TweenCallback onComplete;
        // False once the tween has completed or was killed.
        internal bool isActive = true;
        private float elapsed;
        private bool started;

        internal abstract float Duration { get; }

        // Captures the start values, once, when the tween starts.
        internal abstract void Startup();

        // Sets the target to the eased fraction (0 = start, 1 = end).
        internal abstract void Render(float easedFraction);

        internal abstract bool TargetDestroyed();

        internal abstract bool HasTarget(UnityEngine.Object target);

        internal void Advance(float deltaTime)
        {
            GotoElapsed(elapsed + deltaTime);
        }

        // Moves the tween to the given time since it was started (delay included).
        internal void GotoElapsed(float time)
        {
            if (!isActive)
            {
                return;
            }
            if (TargetDestroyed())
            {
                isActive = false;
                return;
            }
            elapsed = time;
            if (elapsed < delay)
            {
                return;
            }
            float position = Math.Min(elapsed - delay, Duration);
            if (!started)
            {
                started = true;
                Startup();
            }
            float fraction = Duration > 0f ? position / Duration : 1f;
            Render(EaseCurve.Evaluate(ease, fraction));
            if (position >= Duration)
            {
                // Once inactive the tween is never moved again, so OnComplete runs once.
                isActive = false;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        internal float FullDuration
        {
            get { return delay + Duration; }
        }

        public void Kill(bool complete = false)
        {
            if (complete)
            {
                Complete();
            }
            isActive = false;
        }

        // Jumps to the end value and runs OnComplete.
        public void Complete()
        {
            GotoElapsed(FullDuration);
        }

        public CustomYieldInstruction WaitForCompletion()
        {
            return new WaitForTween(this);
        }
    }

    // Tween of one value (a Vector3, or one axis of it) through a getter and a setter.
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly float duration;
        // -1: the whole vector; 0 or 1: only x or only y.
        private readonly int axis;
        private readonly bool snapping;
        private readonly bool shortestRotation;
        private Vector3 startValue;
        private Vector3 endValue;
        private bool hasFrom;

        internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration,
            int axis = -1, bool snapping = false, bool shortestRotation = false)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.axis = axis;
            this.snapping = snapping;
            this.shortestRotation = shortestRotation;
            ease = Ease.OutQuad;
            DOTween.Add(this);
        }

        internal override float Duration
        {
            get { return duration; }
        }

        // Runs from the given value to the end value; with setImmediately the target is set to it at once,
        // else when the tween starts.
        public Tweener From(float fromValue, bool setImmediately = true)
        {
            // Uniform vector: for one-axis tweens only that axis is used.
            startValue = new Vector3(fromValue, fromValue, fromValue);
            hasFrom = true;
            if (setImmediately && target != null)
            {
                Set(startValue);
            }
            return this;
        }

        internal override void Startup()
        {
            if (!hasFrom)
            {
                startValue = getter();
            }
            if (shortestRotation)
            {
                endValue = startValue + new Vector3(ShortAngle(endValue.x - startValue.x),
                    ShortAngle(endValue.y - startValue.y), ShortAngle(endValue.z - startValue.z));
            }
        }

        internal override void Render(float easedFraction)
        {
            Set(startValue + (endValue - startValue) * easedFraction);
        }

        internal override bool TargetDestroyed()
        {
            return target == null;
        }

        internal override bool HasTarget(UnityEngine.Object other)
        {
            return (object)target == (object)other;
        }

        private void Set(Vector3 value)
        {
            if (snapping)
            {
                value = new Vector3(MathF.Round(value.x), MathF.Round(value.y), MathF.Round(value.z));
            }
            if (axis < 0)
            {
                setter(value);
                return;
            }
            Vector3 current = getter();
            if (axis == 0)
            {
                current.x = value.x;
            }
            else
            {
                current.y = value.y;
            }
            setter(current);
        }

        // Wraps an angle difference into -180..180.
        private static float ShortAngle(float difference)
        {
            difference %= 360f;
            if (difference > 180f)
            {
                difference -= 360f;
            }
            else if (difference < -180f)
            {
                difference += 360f;
            }
            return difference;
        }
    }

    // Plays its tweens one after another; its ease applies to the whole timeline.
    public class Sequence : Tween
    {
        private readonly List<Tween> tweens = new List<Tween>();

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        public Sequence Append(Tween tween)
        {
            // The sequence drives the tween from now on.
            DOTween.Remove(tween);
            tweens.Add(tween);
            return this;
        }

        internal override float Duration
        {
            get
            {
                float total = 0f;
                foreach (Tween tween in tweens)
                {
                    total += tween.FullDuration;
                }
                return total;
            }
        }

        internal override void Startup()
        {
        }

        internal override void Render(float easedFraction)
        {
            float position = easedFraction * Duration;
            float offset = 0f;
            foreach (Tween tween in tweens)
            {
                float length = tween.FullDuration;
                if (position >= offset && tween.isActive)
                {
                    // At the sequence's end every tween is taken to its own end.
                    tween.GotoElapsed(easedFraction >= 1f ? length : Math.Min(position - offset, length));
                }
                offset += length;
            }
        }

        internal override bool TargetDestroyed()
        {
            return tweens.Exists(tween => tween.TargetDestroyed());
        }

        internal override bool HasTarget(UnityEngine.Object target)
        {
            return tweens.Exists(tween => tween.HasTarget(target));
        }
    }

    // Yield instruction that waits while the tween is neither complete nor killed.
    internal class WaitForTween : CustomYieldInstruction
    {
        private readonly Tween tween;

        public WaitForTween(Tween tween)
        {
            this.tween = tween;
        }

        public override bool keepWaiting
        {
            get { return tween.isActive; }
        }
    }

    internal static class EaseCurve
    {
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
                case Ease.OutBack:
                    const float overshoot = 1.70158f;
                    t -= 1f;
                    return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenRunner runner;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween tween)
        {
            // The runner is destroyed with the scene: its tweens end with it.
            if (runner == null)
            {
                tweens.Clear();
                runner = new GameObject("[DOTween]").AddComponent<DOTweenRunner>();
            }
            tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            tweens.Remove(tween);
        }

        internal static int KillTarget(UnityEngine.Object target)
        {
            int killed = 0;
            foreach (Tween tween in tweens)
            {
                if (tween.isActive && tween.HasTarget(target))
                {
                    tween.Kill();
                    killed++;
                }
            }
            return killed;
        }

        internal static void Update(float deltaTime)
        {
            // Tweens created during this update start on the next one.
            foreach (Tween tween in tweens.ToArray())
            {
                tween.Advance(deltaTime);
            }
            tweens.RemoveAll(tween => !tween.isActive);
        }
    }

    internal class DOTweenRunner : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.position, v => target.position = v,
                new Vector3(endValue, 0f, 0f), duration, 0);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => target.position, v => target.position = v,
                new Vector3(0f, endValue, 0f), duration, 1, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v,
                new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v,
                new Vector3(endValue, 0f, 0f), duration, 0);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v),
                endValue, duration, -1, false, mode == RotateMode.Fast);
        }

        // Tweens the alpha of the renderer's color.
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(target.color.a, 0f, 0f), v =>
            {
                Color color = target.color;
                color.a = v.x;
                target.color = color;
            }, new Vector3(endValue, 0f, 0f), duration, 0);
        }

        // Kills every tween of this target; returns how many.
        public static int DOKill(this Transform target)
        {
            return DOTween.KillTarget(target);
        }
    }
}
