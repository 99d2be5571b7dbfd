// Stand-in for the DOTween animation library's shortcuts (DG.Tweening): the DO... calls on engine
// objects that the scripts make, each tweening one value of its target, and the calls that kill,
// rewind or pause the tweens of a target.
using System;
using System.Linq;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Vector4 V(Vector3 v) => new Vector4(v.x, v.y, v.z, 0);
        static Vector3 V3(Vector4 v) => new Vector3(v.X, v.Y, v.Z);

        static Tweener Float(object target, Func<float> get, Action<float> set, float endValue, float duration, int axis = -1) =>
            new Tweener(target, () => new Vector4(get()), v => set(v.X), new Vector4(endValue), duration, axis);

        static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration) =>
            new Tweener(target, () => V(get()), v => set(V3(v)), V(endValue), duration);

        /// <summary>Swings away by the punch and back to the start, fading out over the duration.</summary>
        static Tweener Punch(object target, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity) =>
            new Tweener(target, () => V(get()), v => set(V3(v)), V(punch), duration, -1, (start, amount, p) =>
            {
                float wave = MathF.Sin(2 * MathF.PI * Math.Max(vibrato, 1) * p) * (1 - p);
                return start + amount * (wave < 0 ? wave * elasticity : wave);
            }, Ease.Linear);

        static Vector2 Snap(Vector2 v, bool snapping) => snapping ? new Vector2(MathF.Round(v.x), MathF.Round(v.y)) : v;

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Float(target, () => target.color.a, a => target.color.a = a, endValue, duration);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            Float(target, () => target.color.a, a => target.color.a = a, endValue, duration);

        /// <summary>Types the text out from nothing.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration) =>
            Float(target, () => 0, p => target.text = endValue.Substring(0, (int)MathF.Round(Math.Clamp(p, 0, 1) * endValue.Length)), 1, duration);

        public static Tweener DOValue(this Slider target, float endValue, float duration) =>
            Float(target, () => target.value, v => target.value = v, endValue, duration);

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration) =>
            Float(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            Float(target, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration, 0);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            Float(target, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration, 1);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            Float(target, () => target.localScale.y, y => target.localScale.y = y, endValue, duration, 1);

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration) =>
            Float(target, () => target.localScale.z, z => target.localScale.z = z, endValue, duration, 2);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            Punch(target, () => target.localEulerAngles, v => target.localEulerAngles = v, punch, duration, vibrato, elasticity);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.anchoredPosition, v => target.anchoredPosition = Snap(v, snapping), endValue, duration);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            Float(target, () => target.anchoredPosition.x, x => target.anchoredPosition = Snap(new Vector2(x, target.anchoredPosition.y), snapping), endValue, duration, 0);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            Float(target, () => target.anchoredPosition.y, y => target.anchoredPosition = Snap(new Vector2(target.anchoredPosition.x, y), snapping), endValue, duration, 1);

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration) =>
            Vector(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);

        /// <summary>
        /// DOKill, DORewind and DOPause return nothing here, whereas DOTween's versions return how
        /// many tweens they affected; DORewind also takes no includeDelay argument here.
        /// </summary>
        public static void DOKill(this Component target, bool complete = false) => DOTween.Kill(Of(target), complete);

        public static void DORewind(this Component target)
        {
            foreach (var t in Of(target)) t.Rewind();
        }

        public static void DOPause(this Component target)
        {
            foreach (var t in Of(target)) t.paused = true;
        }

        /// <summary>The playing tweens made on this target, outside any sequence.</summary>
        static Tween[] Of(Component target) => DOTween.active.OfType<Tweener>().Where(t => t.target == target && !t.killed).ToArray<Tween>();
    }
}
