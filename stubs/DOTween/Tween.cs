// Stand-in for DOTween's core (Tween, Tweener, Sequence, DOTween): a tween finishes on the next frame (end value set, callbacks run); a sequence runs its parts in order.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        public object id;
        public string stringId;
        public object target;
        public float timeScale = 1f;
        public TweenCallback onPlay, onPause, onRewind, onUpdate, onStepComplete, onComplete, onKill;
        internal TweenCallback onStart;
        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, independentUpdate, isRelative;
        internal bool playing = true, started, completed, killed, endless;
        internal int playFrame;
        internal Sequence parent;

        internal Tween() { playFrame = Time.frameCount; }

        public bool active { get { return !killed; } }
        public float fullPosition { get { return completed ? Duration() : 0f; } }

        public float Duration(bool includeLoops = true) { return includeLoops && loops > 1 ? duration * loops : duration; }
        public float Elapsed(bool includeLoops = true) { return completed ? Duration(includeLoops) : 0f; }
        public float ElapsedPercentage(bool includeLoops = true) { return completed ? 1f : 0f; }
        public int Loops() { return loops; }
        public int CompletedLoops() { return completed ? Math.Max(loops, 0) : 0; }
        public float Delay() { return delay; }
        public bool IsActive() { return !killed; }
        public bool IsPlaying() { return !killed && playing && !completed; }
        public bool IsComplete() { return completed; }
        public bool IsInitialized() { return started; }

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
            if (autoKill && parent == null && !killed) Kill();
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
        public void PlayForward() { PlayNow(); }
        public void PlayBackwards() { Rewind(); }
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
            if (loops < 0) { if (!started) { started = true; Capture(); } RunOnce(0); endless = true; return; }
            Finish();
        }
        public void Goto(float to, bool andPlay = false)
        {
            if (killed) return;
            if (to >= Duration()) Finish();
            else { if (started) ApplyStart(); completed = false; playing = andPlay; playFrame = Time.frameCount; TweenDriver.Track(this); }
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

        internal bool Matches(object targetOrId)
        {
            if (targetOrId == null) return false;
            return Equals(targetOrId, target) || Equals(targetOrId, id) || (targetOrId is string s && s == stringId);
        }

        // ready to finish in the driver's Update of a later frame
        internal bool Due { get { return !killed && playing && !completed && !endless && parent == null && playFrame < Time.frameCount && (independentUpdate || Time.timeScale > 0f); } }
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

    public sealed class Sequence : Tween
    {
        struct Part { public float at; public int order; public Tween tween; public TweenCallback callback; }
        readonly List<Part> parts = new List<Part>();
        float lastAppendAt;
        int nextOrder;

        internal Sequence() { }

        Sequence Add(float at, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                if (t.parent != null || t.killed) return this;
                t.parent = this;
                TweenDriver.Untrack(t);
                duration = Math.Max(duration, at + t.delay + (t.loops < 0 ? t.duration : t.Duration()));
            }
            else duration = Math.Max(duration, at);
            parts.Add(new Part { at = at, order = nextOrder++, tween = t, callback = cb });
            return this;
        }

        public Sequence Append(Tween t) { lastAppendAt = duration; return t == null ? this : Add(duration, t, null); }
        public Sequence Join(Tween t) { return t == null ? this : Add(lastAppendAt, t, null); }
        public Sequence Insert(float atPosition, Tween t) { return t == null ? this : Add(atPosition, t, null); }
        public Sequence Prepend(Tween t)
        {
            if (t == null) return this;
            PrependInterval(t.delay + (t.loops < 0 ? t.duration : t.Duration()));
            lastAppendAt = 0f;
            return Add(0f, t, null);
        }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence PrependInterval(float interval)
        {
            for (int i = 0; i < parts.Count; i++) { var p = parts[i]; p.at += interval; parts[i] = p; }
            duration += interval;
            return this;
        }
        public Sequence AppendCallback(TweenCallback callback) { return Add(duration, null, callback); }
        public Sequence PrependCallback(TweenCallback callback) { return Add(float.NegativeInfinity, null, callback); }
        public Sequence InsertCallback(float atPosition, TweenCallback callback) { return Add(atPosition, null, callback); }
        public Sequence JoinCallback(TweenCallback callback) { return Add(lastAppendAt, null, callback); }

        List<Part> Ordered()
        {
            var list = new List<Part>(parts);
            list.Sort((a, b) => a.at != b.at ? a.at.CompareTo(b.at) : a.order.CompareTo(b.order));
            return list;
        }

        internal override void RunOnce(int round)
        {
            if (round > 0) ApplyStart();
            foreach (var p in Ordered())
            {
                if (killed) return;
                if (p.tween != null)
                {
                    if (p.tween.killed) continue;
                    if (round > 0) { p.tween.completed = false; p.tween.endless = false; }
                    if (p.tween.loops < 0) p.tween.loops = 1;
                    p.tween.Finish();
                }
                else Call(p.callback);
            }
        }
        internal override void ApplyStart()
        {
            var list = Ordered();
            for (int i = list.Count - 1; i >= 0; i--)
            {
                var t = list[i].tween;
                if (t == null || t.killed) continue;
                if (t.started) t.ApplyStart();
                t.completed = false;
                t.endless = false;
            }
        }
        internal override void ApplyEnd() { RunOnce(0); }
        internal override void Capture() { }
    }

    // Hidden driver: finishes due tweens in its Update.
    internal sealed class TweenDriver : MonoBehaviour
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenDriver instance;

        internal static IEnumerable<Tween> All { get { return tweens.ToArray(); } }

        internal static void Track(Tween t)
        {
            if (t.parent != null || t.killed) return;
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
        public static float timeScale = 1f;
        public static bool useSafeMode = true;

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

        public static void Init() { }
        public static Sequence Sequence() { return Register(new Sequence()); }
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) { return Make(getter, setter, endValue, duration, (a, b) => a + b, null); }
        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration) { return Make(getter, setter, endValue, duration, (a, b) => a + b, null); }
        public static Tweener To(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration) { return Make(getter, setter, endValue, duration, (a, b) => a + b, null); }
        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) { return Make(getter, setter, endValue, duration, (a, b) => a + b, null); }
        public static Tweener To(Func<Color> getter, Action<Color> setter, Color endValue, float duration) { return Make(getter, setter, endValue, duration, (a, b) => a + b, null); }
        public static Tweener To(Func<string> getter, Action<string> setter, string endValue, float duration) { return Make(getter, setter, endValue, duration, (a, b) => a + b, null); }

        static int Each(object targetOrId, Action<Tween> action)
        {
            int n = 0;
            foreach (var t in TweenDriver.All) if (targetOrId == null || t.Matches(targetOrId)) { action(t); n++; }
            return n;
        }
        public static int Kill(object targetOrId, bool complete = false) { return targetOrId == null ? 0 : Each(targetOrId, t => t.Kill(complete)); }
        public static int KillAll(bool complete = false) { return Each(null, t => t.Kill(complete)); }
        public static int Complete(object targetOrId, bool withCallbacks = false) { return Each(targetOrId, t => t.Complete()); }
        public static int CompleteAll(bool withCallbacks = false) { return Each(null, t => t.Complete()); }
        public static int Pause(object targetOrId) { return Each(targetOrId, t => t.Pause()); }
        public static int PauseAll() { return Each(null, t => t.Pause()); }
        public static int Play(object targetOrId) { return Each(targetOrId, t => t.Play()); }
        public static int PlayAll() { return Each(null, t => t.Play()); }
        public static int Restart(object targetOrId, bool includeDelay = true) { return Each(targetOrId, t => t.Restart(includeDelay)); }
        public static int RestartAll(bool includeDelay = true) { return Each(null, t => t.Restart(includeDelay)); }
        public static int Rewind(object targetOrId, bool includeDelay = true) { return Each(targetOrId, t => t.Rewind(includeDelay)); }
        public static int RewindAll(bool includeDelay = true) { return Each(null, t => t.Rewind(includeDelay)); }
        public static int TogglePause(object targetOrId) { return Each(targetOrId, t => t.TogglePause()); }
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (var t in TweenDriver.All) if (t.Matches(targetOrId) && !t.killed && (!alsoCheckIfIsPlaying || t.IsPlaying())) return true;
            return false;
        }
        public static int TotalPlayingTweens() { int n = 0; foreach (var t in TweenDriver.All) if (t.IsPlaying()) n++; return n; }
        public static void Clear(bool destroy = false) { foreach (var t in TweenDriver.All) { t.killed = true; TweenDriver.Untrack(t); } }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Sequence().AppendInterval(delay).AppendCallback(callback).SetUpdate(ignoreTimeScale);
        }
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float v = from;
            return DOTween.To(() => v, x => { v = x; onVirtualUpdate?.Invoke(x); }, to, duration);
        }
    }
}
