// Stand-in for DOTween's core (Tween, Tweener, DOTween): a tween finishes on the next frame (end value set, callbacks run).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these two easings exist here, while DOTween defines many more. The ease is stored but
    /// never used to interpolate.
    /// </summary>
    public enum Ease
    {
        Unset, OutQuad
    }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        public object id;
        public string stringId;
        public object target;
        public TweenCallback onPlay, onPause, onRewind, onUpdate, onStepComplete, onComplete, onKill;
        internal TweenCallback onStart;
        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, independentUpdate, isRelative;
        internal bool playing = true, started, completed, killed, endless;
        internal int playFrame;

        internal Tween() { playFrame = Time.frameCount; }

        public bool active { get { return !killed; } }

        internal abstract void ApplyStart();
        internal abstract void ApplyEnd();
        internal virtual void Capture() { }

        bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

        // Brings the tween to its end: end value set, OnStart/OnUpdate/OnStepComplete, then OnComplete (not for endless loops).
        internal void Finish()
        {
            if (killed || completed || endless) return;
            if (TargetGone) { Kill(); return; }
            if (!started) { started = true; Capture(); Call(onStart); }
            // Every loop round runs within the same frame. With Yoyo, odd rounds apply the start
            // value: for 3 rounds the order is end, start, end. An infinite loop applies the end
            // value once and never completes.
            int rounds = loops < 0 ? 1 : Math.Max(loops, 1);
            for (int i = 0; i < rounds && !killed; i++)
            {
                RunOnce(i);
                Call(onUpdate);
                if (loops < 0) break;
                Call(onStepComplete);
            }
            if (killed) return;
            if (loops < 0) { endless = true; return; }
            completed = true;
            playing = false;
            Call(onComplete);
            if (autoKill && !killed) Kill();
        }

        internal virtual void RunOnce(int round)
        {
            if (loopType == LoopType.Yoyo && round % 2 == 1) ApplyStart(); else ApplyEnd();
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { EngineLoop.Report(e); }
        }

        internal void Rearm()
        {
            completed = false;
            endless = false;
            playing = true;
            playFrame = Time.frameCount;
            TweenDriver.Track(this);
        }

        // ---- controls ----
        // Play and Pause return the tween: they are the extension methods of TweenSettingsExtensions
        internal void PlayNow() { if (killed || playing) return; playing = true; playFrame = Time.frameCount; Call(onPlay); }
        internal void PauseNow() { if (killed || !playing) return; playing = false; Call(onPause); }
        public void TogglePause() { if (playing) PauseNow(); else PlayNow(); }
        public void Restart(bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (killed) return;
            if (changeDelayTo >= 0f) delay = changeDelayTo;
            if (started) ApplyStart();
            Rearm();
            Call(onPlay);
        }
        public void Rewind(bool includeDelay = true)
        {
            if (killed) return;
            if (started) ApplyStart();
            completed = false;
            endless = false;
            playing = false;
            TweenDriver.Track(this);
            if (started) Call(onRewind);
        }
        public void Complete() { Complete(false); }
        public void Complete(bool withCallbacks)
        {
            if (killed) return;
            // DOTween documents that Complete has no effect on infinitely looping tweens. Here it
            // applies the end value once and marks the tween as endless, so the driver skips it
            // from then on.
            if (loops < 0) { if (!started) { started = true; Capture(); } RunOnce(0); endless = true; return; }
            Finish();
        }
        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Complete();
            if (killed) return;
            killed = true;
            playing = false;
            TweenDriver.Untrack(this);
            Call(onKill);
        }

        // ready to finish in the driver's Update of a later frame
        internal bool Due { get { return !killed && playing && !completed && !endless && playFrame < Time.frameCount && (independentUpdate || Time.timeScale > 0f); } }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
        public abstract Tweener ChangeEndValue(object newEndValue, bool snapStartValue = false);
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1f);
    }

    // A tween of one value: reads the start through the getter on its first run and writes the end through the setter.
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, T> add;
        T startValue, endValue;
        bool startSet, endIsStart;

        internal ValueTweener(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, T> add, bool endIsStart = false)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration; this.add = add; this.endIsStart = endIsStart;
        }

        internal override void Capture()
        {
            if (!startSet) { startValue = getter(); startSet = true; }
            if (endIsStart) endValue = startValue;
            else if (isRelative && add != null) { endValue = add(startValue, endValue); isRelative = false; }
        }
        internal override void ApplyStart() { if (startSet) setter(startValue); }
        internal override void ApplyEnd() { setter(endValue); }
        // From(): the given end value becomes the start, applied at once; the current value becomes the end.
        internal void FromEnd(bool relative)
        {
            var current = getter();
            startValue = relative && add != null ? add(current, endValue) : endValue;
            endValue = current;
            startSet = true;
            endIsStart = false;
            isRelative = false;
            setter(startValue);
        }

        public override Tweener ChangeEndValue(object newEndValue, bool snapStartValue = false)
        {
            endValue = (T)newEndValue; endIsStart = false;
            if (snapStartValue) { startValue = getter(); startSet = true; }
            return this;
        }
        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1f)
        {
            startValue = (T)newStartValue; startSet = true;
            if (newDuration >= 0f) duration = newDuration;
            return this;
        }
    }

    // Hidden driver: finishes due tweens in its Update.
    internal sealed class TweenDriver : MonoBehaviour
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenDriver instance;

        internal static void Track(Tween t)
        {
            if (t.killed) return;
            if (!tweens.Contains(t)) tweens.Add(t);
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenDriver>();
            }
        }
        internal static void Untrack(Tween t) { tweens.Remove(t); }

        void Update()
        {
            foreach (var t in tweens.ToArray())
                if (t.Due) t.Finish();
            tweens.RemoveAll(t => t.killed);
        }

        void OnDestroy()
        {
            if (instance != this) return;
            instance = null;
            tweens.Clear();
        }
    }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static bool defaultAutoKill = true;
        public static bool defaultAutoPlay = true;
        public static LoopType defaultLoopType = LoopType.Restart;

        internal static T Register<T>(T t) where T : Tween
        {
            t.ease = defaultEaseType;
            t.autoKill = defaultAutoKill;
            t.loopType = defaultLoopType;
            t.playing = defaultAutoPlay;
            TweenDriver.Track(t);
            return t;
        }
        internal static Tweener Make<T>(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, T> add, object target, bool endIsStart = false)
        {
            var t = Register(new ValueTweener<T>(getter, setter, endValue, duration, add, endIsStart));
            t.target = target;
            return t;
        }
    }
}
