// Stand-in for DOTween's easing, plugin and path namespaces (DG.Tweening.Core.Easing, .Plugins, .Plugins.Options, .Plugins.Core, .Plugins.Core.PathCore): only the few types they are known by.
using UnityEngine;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        // Eased fraction (0..1) of the way from start to end at the given time.
        public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude = 1.70158f, float period = 0f)
        {
            float t = duration <= 0f ? 1f : Mathf.Clamp01(time / duration);
            switch (easeType)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.INTERNAL_Zero: return 1f;
                default: return 1f - (1f - t) * (1f - t);
            }
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions { void Reset(); }
    public struct NoOptions : IPlugOptions { public void Reset() { } }
    public struct FloatOptions : IPlugOptions { public bool snapping; public void Reset() { snapping = false; } }
    public struct VectorOptions : IPlugOptions { public bool snapping; public void Reset() { snapping = false; } }
    public struct ColorOptions : IPlugOptions { public bool alphaOnly; public void Reset() { alphaOnly = false; } }
    public struct StringOptions : IPlugOptions { public bool richTextEnabled; public ScrambleMode scrambleMode; public void Reset() { richTextEnabled = false; scrambleMode = ScrambleMode.None; } }
}

namespace DG.Tweening.Plugins.Core
{
    public interface ITweenPlugin { }
    public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> : ITweenPlugin where TPlugOptions : struct, DG.Tweening.Plugins.Options.IPlugOptions { }
}

namespace DG.Tweening.Plugins
{
    public class StringPlugin : DG.Tweening.Plugins.Core.ABSTweenPlugin<string, string, DG.Tweening.Plugins.Options.StringOptions> { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        public PathType type;
        public Vector3[] wps = new Vector3[0];
        public float length;
    }
}

namespace DG.Tweening
{
    public enum PathType { Linear, CatmullRom, CubicBezier }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
}
