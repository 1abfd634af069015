// Stand-in for DOTween's shortcut extensions (DO... on Transform/Graphic), DOTween.To, DOVirtual and the chained settings.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Lerp(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Lerp(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Lerp(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        static Tweener Lerp(Transform target, float duration, System.Func<Vector3> get, System.Action<Vector3> set, Vector3 endValue)
        {
            Vector3 from = Vector3.zero;
            return TweenManager.Add(new Tweener(), target, duration, () => from = get(), e => set(from + (endValue - from) * e));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return TweenManager.Add(new Tweener(), target, duration, () => from = target.localPosition.y, e =>
            {
                Vector3 p = target.localPosition;
                p.y = from + (endValue - from) * e;
                target.localPosition = p;
            });
        }

        /// <summary>
        /// Returns a single Tweener here; DOTween's DOLocalJump builds and returns a Sequence.
        /// </summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 from = Vector3.zero;
            Tweener tween = new Tweener();
            return TweenManager.Add(tween, target, duration, () => from = target.localPosition, e =>
            {
                float p = tween.duration <= 0f ? 1f : Mathf.Clamp01(tween.elapsed / tween.duration);
                float hop = p * Mathf.Max(1, numJumps);
                hop -= Mathf.Floor(hop);
                float lift = p >= 1f ? 0f : jumpPower * 4f * hop * (1f - hop);
                target.localPosition = from + (endValue - from) * e + Vector3.up * lift;
            });
        }

        /// <summary>
        /// Takes no RotateMode and always turns each axis the short way through Mathf.DeltaAngle;
        /// DOTween's DORotate has an optional RotateMode argument.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return TweenManager.Add(new Tweener(), target, duration, () => from = target.eulerAngles, e =>
                target.eulerAngles = new Vector3(
                    from.x + Mathf.DeltaAngle(from.x, endValue.x) * e,
                    from.y + Mathf.DeltaAngle(from.y, endValue.y) * e,
                    from.z + Mathf.DeltaAngle(from.z, endValue.z) * e));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0f;
            return TweenManager.Add(new Tweener(), target, duration, () => from = target.color.a, e =>
            {
                Color c = target.color;
                c.a = from + (endValue - from) * e;
                target.color = c;
            });
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillTarget(target, complete);
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return DOVirtual.Float(startValue, endValue, duration, v => setter(v));
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tweener tween = TweenManager.Add(new Tweener(), null, delay, null, null);
            tween.ease = Ease.Linear;
            tween.independentUpdate = ignoreTimeScale;
            tween.onComplete = callback;
            return tween;
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return TweenManager.Add(new Tweener(), null, duration, null,
                e => TweenManager.Call(() => onVirtualUpdate(from + (to - from) * e)));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.independentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
