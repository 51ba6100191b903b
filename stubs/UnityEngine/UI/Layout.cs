// Stand-in for UnityEngine.UI layout components (LayoutGroup, GridLayoutGroup) and UnityEngine.RectOffset: settings are kept, no layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    // Not part of the engine core stand-in; kept here because only the UI layout uses it.
    [System.Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }
}

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        internal override void ResetForClone(GameObject go) { base.ResetForClone(go); padding = new RectOffset(padding.left, padding.right, padding.top, padding.bottom); }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        int count = 2;
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Constraint constraint { get; set; }
        public int constraintCount { get { return count; } set { count = Mathf.Max(1, value); } }
    }
}
