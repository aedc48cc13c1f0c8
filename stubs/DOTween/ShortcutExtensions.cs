// Stand-in for DOTween (DG.Tweening): the DO... shortcut extension methods on Transform, Text and Component.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.position.x, x =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(x, p.y, p.z);
            }, endValue, duration);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.position.z, z =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(p.x, p.y, z);
            }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.z, z =>
            {
                Vector3 s = target.localScale;
                target.localScale = new Vector3(s.x, s.y, z);
            }, endValue, duration);
        }

        /// <summary>
        /// pathType is ignored here: the stub always moves along straight segments between the
        /// points, whereas DOTween with CatmullRom follows a curve through them.
        /// </summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType)
        {
            return Setup(new PathTweener(target, path), target, duration);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return Setup(new ValueTweener<Color>(() => target.color, c => target.color = c, endValue, TweenMath.Lerp,
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a)), target, duration);
        }

        // Kills the target's running tweens where they stand, without completing them.
        public static int DOKill(this Component target)
        {
            return DOTween.KillTarget(target);
        }

        private static Tweener Vector(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return Setup(new ValueTweener<Vector3>(getter, setter, endValue, TweenMath.Lerp, TweenMath.Add), target, duration);
        }

        private static Tweener Float(UnityEngine.Object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Setup(new ValueTweener<float>(getter, setter, endValue, TweenMath.Lerp, (a, b) => a + b), target, duration);
        }

        private static Tweener Setup(Tweener tweener, UnityEngine.Object target, float duration)
        {
            tweener.target = target;
            tweener.duration = duration;
            return DOTween.Add(tweener);
        }
    }
}
