// Stand-in for the DOTween plug-in (DG.Tweening): shortcut extensions on Unity components (the receiver is the tween target).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut tweens one property of the receiving component through a getter and a setter;
    /// unlike DOTween's, the move, anchor-position and rotate shortcuts here take no snapping or
    /// RotateMode argument.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.ToVector3(target, () => target.position, x => target.position = x, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.ToFloat(target, () => target.position.x, x => target.position = With(target.position, 0, x), endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.ToFloat(target, () => target.position.y, x => target.position = With(target.position, 1, x), endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.ToVector3(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.ToFloat(target, () => target.localScale.x, x => target.localScale = With(target.localScale, 0, x), endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.ToFloat(target, () => target.localScale.y, x => target.localScale = With(target.localScale, 1, x), endValue, duration);
        }

        /// <summary>Rotations turn each Euler axis the shortest way.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.ToAngles(target, () => target.eulerAngles, x => target.eulerAngles = x, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.ToAngles(target, () => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return DOTween.ToFloat(target, () => target.anchoredPosition.y, x =>
            {
                Vector2 position = target.anchoredPosition;
                position.y = x;
                target.anchoredPosition = position;
            }, endValue, duration);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return DOTween.ToFloat(target, () => target.orthographicSize, x => target.orthographicSize = x, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.ToFloat(target, () => target.color.a, x =>
            {
                Color color = target.color;
                color.a = x;
                target.color = color;
            }, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.ToFloat(target, () => target.alpha, x => target.alpha = x, endValue, duration);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.ToColor(target, () => target.color, x => target.color = x, endValue, duration);
        }

        /// <summary>Kills the top-level tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        private static Vector3 With(Vector3 value, int axis, float component)
        {
            if (axis == 0)
                value.x = component;
            else
                value.y = component;
            return value;
        }
    }
}
