// Stand-in for DOTween Pro's DOTweenAnimation component (and its base ABSAnimationComponent): builds its tween from its fields; the tween finishes on the next frame.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        public UnityEvent onStart = new UnityEvent();
        public UnityEvent onPlay = new UnityEvent();
        public UnityEvent onUpdate = new UnityEvent();
        public UnityEvent onStepComplete = new UnityEvent();
        public UnityEvent onComplete = new UnityEvent();
        public UnityEvent onTweenCreated = new UnityEvent();
        public UnityEvent onRewind = new UnityEvent();
        public Tween tween;

        // a copy has its own events (without runtime listeners) and no tween yet
        internal override void ResetForClone(GameObject go)
        {
            base.ResetForClone(go);
            onStart = new UnityEvent(); onPlay = new UnityEvent(); onUpdate = new UnityEvent(); onStepComplete = new UnityEvent();
            onComplete = new UnityEvent(); onTweenCreated = new UnityEvent(); onRewind = new UnityEvent();
            tween = null;
        }

        public abstract void DOPlay();
        public abstract void DOPause();
        public abstract void DOTogglePause();
        public abstract void DORestart(bool fromHere = false);
        public abstract void DORewind();
        public abstract void DOComplete();
        public abstract void DOKill();
    }

    public enum DOTweenAnimationType
    {
        None, Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade, Text, PunchPosition, PunchRotation, PunchScale,
        ShakePosition, ShakeRotation, ShakeScale, UIWidthHeight
    }
}

namespace DG.Tweening
{
    public class DOTweenAnimation : ABSAnimationComponent
    {
        public DOTweenAnimationType animationType;
        public Component target;
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public LoopType loopType = LoopType.Restart;
        public int loops = 1;
        public string id = "";
        public bool isRelative, isFrom, isIndependentUpdate;
        public bool autoKill = true;
        public bool isActive = true;
        public bool isValid = true;
        public bool autoPlay = true;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Vector2 endValueV2;
        public Color endValueColor = new Color(1f, 1f, 1f, 1f);
        public string endValueString = "";
        public bool optionalBool0;
        public float optionalFloat0;
        public int optionalInt0;
        public RotateMode optionalRotationMode;

        void Awake()
        {
            if (tween == null || !tween.active) CreateTween();
        }

        void OnDestroy()
        {
            if (tween != null && tween.active) tween.Kill();
            tween = null;
        }

        T Find<T>() where T : Component { return target as T ?? GetComponent<T>(); }

        public void CreateTween()
        {
            if (!isActive || !isValid) return;
            if (tween != null && tween.active) tween.Kill();
            Tweener t = Build();
            tween = t;
            if (t == null) return;
            if (isFrom) t.From(isRelative);
            else t.SetRelative(isRelative);
            t.SetTarget(target != null ? (object)target : gameObject).SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill)
                .OnKill(() => { if (tween == t) tween = null; });
            t.SetEase(easeType).SetUpdate(isIndependentUpdate);
            if (!string.IsNullOrEmpty(id)) t.SetId(id);
            t.OnStart(onStart.Invoke).OnPlay(onPlay.Invoke).OnUpdate(onUpdate.Invoke).OnStepComplete(onStepComplete.Invoke)
                .OnComplete(onComplete.Invoke).OnRewind(onRewind.Invoke);
            if (!autoPlay) t.Pause();
            onTweenCreated.Invoke();
        }

        Tweener Build()
        {
            var tr = target as Transform ?? transform;
            switch (animationType)
            {
                case DOTweenAnimationType.Move:
                    if (tr is RectTransform rt && target is RectTransform) return rt.DOAnchorPos(endValueV3, duration);
                    return tr.DOMove(endValueV3, duration);
                case DOTweenAnimationType.LocalMove: return tr.DOLocalMove(endValueV3, duration);
                case DOTweenAnimationType.Rotate: return tr.DORotate(endValueV3, duration, optionalRotationMode);
                case DOTweenAnimationType.LocalRotate: return tr.DOLocalRotate(endValueV3, duration, optionalRotationMode);
                case DOTweenAnimationType.Scale: return optionalBool0 ? tr.DOScale(endValueFloat, duration) : tr.DOScale(endValueV3, duration);
                case DOTweenAnimationType.PunchPosition: return tr.DOPunchPosition(endValueV3, duration, optionalInt0, optionalFloat0);
                case DOTweenAnimationType.PunchRotation: return tr.DOPunchRotation(endValueV3, duration, optionalInt0, optionalFloat0);
                case DOTweenAnimationType.PunchScale: return tr.DOPunchScale(endValueV3, duration, optionalInt0, optionalFloat0);
                // The three shake cases pass only endValueV3.x as strength and ignore
                // optionalInt0, optionalFloat0 and optionalBool0. DOTween Pro's component passes
                // the whole endValueV3 as strength, with those fields as vibrato, randomness and
                // the extra option.
                case DOTweenAnimationType.ShakePosition: return tr.DOShakePosition(duration, endValueV3.x);
                case DOTweenAnimationType.ShakeRotation: return tr.DOShakeRotation(duration, endValueV3.x);
                case DOTweenAnimationType.ShakeScale: return tr.DOShakeScale(duration, endValueV3.x);
                case DOTweenAnimationType.UIWidthHeight: return ((RectTransform)tr).DOSizeDelta(optionalBool0 ? new Vector2(endValueFloat, endValueFloat) : endValueV2, duration);
                case DOTweenAnimationType.Color:
                    {
                        var g = Find<Graphic>(); if (g != null) return g.DOColor(endValueColor, duration);
                        var s = Find<SpriteRenderer>(); if (s != null) return s.DOColor(endValueColor, duration);
                        var r = Find<Renderer>(); if (r != null) return r.material.DOColor(endValueColor, duration);
                        return null;
                    }
                case DOTweenAnimationType.Fade:
                    {
                        var cg = Find<CanvasGroup>(); if (cg != null) return cg.DOFade(endValueFloat, duration);
                        var g = Find<Graphic>(); if (g != null) return g.DOFade(endValueFloat, duration);
                        var s = Find<SpriteRenderer>(); if (s != null) return s.DOFade(endValueFloat, duration);
                        var r = Find<Renderer>(); if (r != null) return r.material.DOFade(endValueFloat, duration);
                        return null;
                    }
                case DOTweenAnimationType.Text:
                    {
                        var tmp = Find<TMP_Text>(); if (tmp != null) return tmp.DOText(endValueString, duration, optionalBool0);
                        var txt = Find<Text>(); if (txt != null) return txt.DOText(endValueString, duration, optionalBool0);
                        return null;
                    }
                default: return null;
            }
        }

        // Play and restart build the tween again when it was killed (auto-kill after completion), so the animation can be replayed.
        bool Ensure() { if (tween == null || !tween.active) CreateTween(); return tween != null; }

        public override void DOPlay() { if (Ensure()) tween.Play(); }
        public override void DOPause() { tween?.Pause(); }
        public override void DOTogglePause() { tween?.TogglePause(); }
        public override void DORestart(bool fromHere = false) { if (Ensure()) tween.Restart(); }
        public override void DORewind() { tween?.Rewind(); }
        public override void DOComplete() { tween?.Complete(); }
        public override void DOKill() { tween?.Kill(); tween = null; }
    }
}
