// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions and the UI/Audio/Sprite modules).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale.x, v => target.localScale = new Vector3(v, target.localScale.y, target.localScale.z), endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale.y, v => target.localScale = new Vector3(target.localScale.x, v, target.localScale.z), endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                Quaternion start = Quaternion.identity;
                return DOTween.Make(target, () => { start = target.localRotation; return Vector3.zero; },
                    v => target.localRotation = start * Quaternion.Euler(v), endValue, duration, Vector3.LerpUnclamped);
            }
            // Each angle turns the short way round to its end value.
            return DOTween.Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration,
                (a, b, t) => new Vector3(a.x + ShortTurn(b.x - a.x) * t, a.y + ShortTurn(b.y - a.y) * t, a.z + ShortTurn(b.z - a.z) * t));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return DOTween.Complete(target, withCallbacks);
        }

        static float ShortTurn(float delta)
        {
            delta %= 360f;
            return delta > 180f ? delta - 360f : delta < -180f ? delta + 360f : delta;
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.color.a, v => target.color = WithAlpha(target.color, v), endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.alpha, v => target.alpha = v, endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.anchoredPosition, v => target.anchoredPosition = Snap(v, snapping), endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.sizeDelta, v => target.sizeDelta = Snap(v, snapping), endValue, duration, DOTween.Lerp);
        }

        internal static Color WithAlpha(Color c, float a)
        {
            return new Color(c.r, c.g, c.b, a);
        }

        static Vector2 Snap(Vector2 v, bool snapping)
        {
            return snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v;
        }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.color.a, v => target.color = DOTweenModuleUI.WithAlpha(target.color, v), endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.Make(target, () => target.color, v => target.color = v, endValue, duration, DOTween.Lerp);
        }
    }

    public static class DOTweenModuleAudio
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            // endValue is passed on as given; DOTween's audio module clamps it to 0..1 first.
            return DOTween.Make(target, () => target.volume, v => target.volume = v, endValue, duration, Mathf.LerpUnclamped);
        }
    }
}
