// Stand-in for DOTween's easing, plugin and path namespaces (DG.Tweening.Core.Easing, .Plugins, .Plugins.Options, .Plugins.Core, .Plugins.Core.PathCore): only the few types they are known by.

namespace DG.Tweening.Core.Easing
{
    /// <summary>
    /// This EaseManager has no members, unlike DOTween's, which evaluates eases.
    /// </summary>
    public static class EaseManager { }
}

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions { void Reset(); }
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
    public class Path { }
}
