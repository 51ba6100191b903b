// Stand-in for DOTween's chained setters (TweenSettingsExtensions) and shortcut DO* extension methods on engine, UI and TMP components.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        /// <summary>
        /// The delay is stored, but no code here reads it back, so a delayed tween still finishes
        /// on the next frame, unlike DOTween, which waits out the delay first.
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (t != null) { t.SetLoops(loops); t.loopType = loopType; } return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.independentUpdate = isIndependentUpdate; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) { t.id = id; t.stringId = id as string; } return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { if (t != null) t.autoKill = autoKillOnCompletion; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { if (t != null) t.isRelative = isRelative; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onRewind = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }
        public static T Play<T>(this T t) where T : Tween { t?.PlayNow(); return t; }
        public static T Pause<T>(this T t) where T : Tween { t?.PauseNow(); return t; }
        public static Tweener From(this Tweener t, bool isRelative)
        {
            // Only tweens of float, int, Vector2, Vector3 and Color are reversed here. Any other
            // tween, such as a DOText string tween, is returned unchanged, unlike DOTween.
            switch (t)
            {
                case ValueTweener<float> f: f.FromEnd(isRelative); break;
                case ValueTweener<int> i: i.FromEnd(isRelative); break;
                case ValueTweener<Vector2> v2: v2.FromEnd(isRelative); break;
                case ValueTweener<Vector3> v3: v3.FromEnd(isRelative); break;
                case ValueTweener<Color> c: c.FromEnd(isRelative); break;
            }
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
        static Vector2 Add(Vector2 a, Vector2 b) { return a + b; }
        static float Add(float a, float b) { return a + b; }
        static Color Add(Color a, Color b) { return a + b; }
        static Color WithAlpha(Color c, float a) { c.a = a; return c; }

        // Transform
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) { return DOTween.Make(() => t.position, v => t.position = v, endValue, duration, Add, t); }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) { return DOTween.Make(() => t.localPosition, v => t.localPosition = v, endValue, duration, Add, t); }
        /// <summary>
        /// The rotate mode and snapping are ignored, and the end Euler angles are written as given.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return DOTween.Make(() => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, Add, t); }
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return DOTween.Make(() => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, Add, t); }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) { return DOTween.Make(() => t.localScale, v => t.localScale = v, endValue, duration, Add, t); }
        public static Tweener DOScale(this Transform t, float endValue, float duration) { return t.DOScale(new Vector3(endValue, endValue, endValue), duration); }
        // punches and shakes come back to where they started
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false) { return DOTween.Make(() => t.localPosition, v => t.localPosition = v, punch, duration, Add, t, true); }
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) { return DOTween.Make(() => t.localEulerAngles, v => t.localEulerAngles = v, punch, duration, Add, t, true); }
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) { return DOTween.Make(() => t.localScale, v => t.localScale = v, punch, duration, Add, t, true); }
        /// <summary>
        /// Strength, vibrato, randomness, snapping and fadeOut are ignored, and the starting value
        /// is written back unchanged. DOTween shakes the value over the duration instead.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) { return DOTween.Make(() => t.localPosition, v => t.localPosition = v, Vector3.zero, duration, Add, t, true); }
        public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true) { return DOTween.Make(() => t.localEulerAngles, v => t.localEulerAngles = v, Vector3.zero, duration, Add, t, true); }
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true) { return DOTween.Make(() => t.localScale, v => t.localScale = v, Vector3.zero, duration, Add, t, true); }

        // RectTransform
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) { return DOTween.Make(() => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, Add, t); }
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) { return DOTween.Make(() => t.sizeDelta, v => t.sizeDelta = v, endValue, duration, Add, t); }

        // UI, sprites, materials
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) { return DOTween.Make(() => g.alpha, v => g.alpha = v, endValue, duration, Add, g); }
        public static Tweener DOFade(this Graphic g, float endValue, float duration) { return DOTween.Make(() => g.color.a, v => g.color = WithAlpha(g.color, v), endValue, duration, Add, g); }
        public static Tweener DOColor(this Graphic g, Color endValue, float duration) { return DOTween.Make(() => g.color, v => g.color = v, endValue, duration, Add, g); }
        /// <summary>
        /// No add function is passed, so SetRelative has no effect on this tween. Rich text and
        /// scramble settings are ignored, and the whole string is set at the end instead of being
        /// typed out.
        /// </summary>
        public static Tweener DOText(this Text text, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null) { return DOTween.Make(() => text.text, v => text.text = v, endValue, duration, null, text); }
        public static Tweener DOText(this TMP_Text text, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null) { return DOTween.Make(() => text.text, v => text.text = v, endValue, duration, null, text); }
        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) { return DOTween.Make(() => r.color.a, v => r.color = WithAlpha(r.color, v), endValue, duration, Add, r); }
        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration) { return DOTween.Make(() => r.color, v => r.color = v, endValue, duration, Add, r); }
        public static Tweener DOFade(this Material m, float endValue, float duration) { return DOTween.Make(() => m.color.a, v => m.color = WithAlpha(m.color, v), endValue, duration, Add, m); }
        public static Tweener DOColor(this Material m, Color endValue, float duration) { return DOTween.Make(() => m.color, v => m.color = v, endValue, duration, Add, m); }
    }

    /// <summary>
    /// Only None is defined here, while DOTween has more scramble modes.
    /// </summary>
    public enum ScrambleMode { None }
}
