// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller, EnhancedUI.SmallList): the scroller asks its delegate for every cell, lays them out in its container and recycles views by prefab.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI
{
    public class SmallList<T>
    {
        public T[] data = new T[0];
        public int Count;
        public void Clear() { Array.Clear(data, 0, data.Length); Count = 0; }
        public void Reset() { Clear(); }
    }
}

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);
    public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public string cellIdentifier;
        [NonSerialized] public int cellIndex;
        [NonSerialized] public int dataIndex;
        [NonSerialized] public bool active;
        internal EnhancedScrollerCellView sourcePrefab;
        public virtual void RefreshCellView() { }
    }

    public class EnhancedScroller : MonoBehaviour
    {
        public enum ScrollDirectionEnum { Vertical, Horizontal }
        /// <summary>
        /// Only immediate exists here, while the library's scroller offers animated tween types.
        /// </summary>
        public enum TweenType { immediate }

        public ScrollDirectionEnum scrollDirection;
        public float spacing;
        public RectOffset padding = new RectOffset();
        public CellViewVisibilityChangedDelegate cellViewVisibilityChanged;
        public ScrollerScrolledDelegate scrollerScrolled;

        IEnhancedScrollerDelegate scrollerDelegate;
        bool reloadPending;
        ScrollRect scrollRect;
        RectTransform container, recycledContainer;
        float scrollPosition;
        // not readonly: a copied scroller gets its own lists (see Object.Instantiate)
        List<EnhancedScrollerCellView> activeCells = new List<EnhancedScrollerCellView>();
        List<EnhancedScrollerCellView> recycledCells = new List<EnhancedScrollerCellView>();
        List<float> offsets = new List<float>();
        List<float> sizes = new List<float>();
        float contentSize;

        public IEnhancedScrollerDelegate Delegate { get { return scrollerDelegate; } set { scrollerDelegate = value; reloadPending = true; } }
        public float ScrollRectSize
        {
            get { var r = ((RectTransform)transform).rect; return scrollDirection == ScrollDirectionEnum.Vertical ? r.height : r.width; }
        }
        public float ScrollSize { get { return Math.Max(0f, contentSize - ScrollRectSize); } }
        public float ScrollPosition
        {
            get { return scrollPosition; }
            set
            {
                var v = Mathf.Clamp(value, 0f, ScrollSize);
                if (v == scrollPosition) return;
                scrollPosition = v;
                Init();
                var n = ScrollSize > 0f ? scrollPosition / ScrollSize : 0f;
                if (scrollDirection == ScrollDirectionEnum.Vertical) { scrollRect.verticalNormalizedPosition = 1f - n; container.anchoredPosition = new Vector2(container.anchoredPosition.x, scrollPosition); }
                else { scrollRect.horizontalNormalizedPosition = n; container.anchoredPosition = new Vector2(-scrollPosition, container.anchoredPosition.y); }
                scrollerScrolled?.Invoke(this, scrollRect.normalizedPosition, scrollPosition);
            }
        }
        public float NormalizedScrollPosition { get { return ScrollSize > 0f ? scrollPosition / ScrollSize : 0f; } }

        void Init()
        {
            if (container != null) return;
            scrollRect = GetComponent<ScrollRect>();
            if (scrollRect == null) scrollRect = gameObject.AddComponent<ScrollRect>();
            var go = new GameObject("Container");
            container = (RectTransform)go.transform;
            container.SetParent(transform, false);
            container.anchorMin = scrollDirection == ScrollDirectionEnum.Vertical ? new Vector2(0f, 1f) : new Vector2(0f, 0f);
            container.anchorMax = scrollDirection == ScrollDirectionEnum.Vertical ? new Vector2(1f, 1f) : new Vector2(0f, 1f);
            container.pivot = new Vector2(0f, 1f);
            scrollRect.content = container;
            scrollRect.horizontal = scrollDirection == ScrollDirectionEnum.Horizontal;
            scrollRect.vertical = scrollDirection == ScrollDirectionEnum.Vertical;
            var recycled = new GameObject("Recycled Cells");
            recycledContainer = (RectTransform)recycled.transform;
            recycledContainer.SetParent(transform, false);
            recycled.SetActive(false);
        }

        void Awake() { Init(); }

        void Update()
        {
            if (reloadPending && scrollerDelegate != null) ReloadData();
        }

        public void ReloadData(float scrollPositionFactor = 0f)
        {
            reloadPending = false;
            Init();
            ClearActive();
            offsets.Clear();
            sizes.Clear();
            contentSize = 0f;
            if (scrollerDelegate == null) return;
            bool vertical = scrollDirection == ScrollDirectionEnum.Vertical;
            int count = scrollerDelegate.GetNumberOfCells(this);
            float pos = vertical ? padding.top : padding.left;
            for (int i = 0; i < count; i++)
            {
                float size = scrollerDelegate.GetCellViewSize(this, i);
                offsets.Add(pos);
                sizes.Add(size);
                pos += size + (i < count - 1 ? spacing : 0f);
            }
            contentSize = pos + (vertical ? padding.bottom : padding.right);
            container.sizeDelta = vertical ? new Vector2(container.sizeDelta.x, contentSize) : new Vector2(contentSize, container.sizeDelta.y);
            // A view is requested and placed for every cell at once, not only for the visible
            // ones, and cellIndex always equals dataIndex. The library's scroller creates only the
            // visible views and recycles them as it scrolls.
            for (int i = 0; i < count; i++)
            {
                var cell = scrollerDelegate.GetCellView(this, i, i);
                if (cell == null) continue;
                cell.cellIndex = i;
                cell.dataIndex = i;
                cell.active = true;
                cell.name = "Cell " + i;
                cell.transform.SetParent(container, false);
                cell.transform.SetAsLastSibling();
                cell.transform.localScale = Vector3.one;
                var rt = (RectTransform)cell.transform;
                if (vertical)
                {
                    rt.anchorMin = new Vector2(0f, 1f); rt.anchorMax = new Vector2(1f, 1f); rt.pivot = new Vector2(0.5f, 1f);
                    rt.anchoredPosition = new Vector2(0f, -offsets[i]);
                    rt.sizeDelta = new Vector2(rt.sizeDelta.x, sizes[i]);
                }
                else
                {
                    rt.anchorMin = new Vector2(0f, 0f); rt.anchorMax = new Vector2(0f, 1f); rt.pivot = new Vector2(0f, 0.5f);
                    rt.anchoredPosition = new Vector2(offsets[i], 0f);
                    rt.sizeDelta = new Vector2(sizes[i], rt.sizeDelta.y);
                }
                if (!activeCells.Contains(cell)) activeCells.Add(cell);
                cellViewVisibilityChanged?.Invoke(cell);
            }
            scrollPosition = -1f;
            ScrollPosition = Mathf.Clamp01(scrollPositionFactor) * ScrollSize;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            Init();
            if (cellPrefab == null) return null;
            for (int i = 0; i < recycledCells.Count; i++)
            {
                var c = recycledCells[i];
                if (c == null) { recycledCells.RemoveAt(i--); continue; }
                // A recycled view matches either by the prefab it was made from or by a non-empty
                // cellIdentifier. The library's scroller matches by cellIdentifier.
                bool sameKind = c.sourcePrefab == cellPrefab || (!string.IsNullOrEmpty(cellPrefab.cellIdentifier) && c.cellIdentifier == cellPrefab.cellIdentifier);
                if (!sameKind) continue;
                recycledCells.RemoveAt(i);
                c.transform.SetParent(container, false);
                return c;
            }
            // Made at the root, awake, then moved under the container, which may still be hidden.
            var view = Instantiate(cellPrefab);
            view.transform.SetParent(container, false);
            view.transform.localPosition = Vector3.zero;
            view.transform.localScale = Vector3.one;
            view.sourcePrefab = cellPrefab;
            return view;
        }

        /// <summary>
        /// The tween type and tween time are ignored, so the scroll happens at once. jumpComplete
        /// is also called when the index is out of range.
        /// </summary>
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, float cellOffset = 0f, bool useSpacing = true, TweenType tweenType = TweenType.immediate, float tweenTime = 0f, Action jumpComplete = null)
        {
            if (dataIndex >= 0 && dataIndex < offsets.Count)
            {
                float target = offsets[dataIndex] + cellOffset * sizes[dataIndex] - scrollerOffset * ScrollRectSize;
                if (useSpacing && dataIndex > 0) target -= spacing * scrollerOffset;
                ScrollPosition = target;
            }
            jumpComplete?.Invoke();
        }

        void Recycle(EnhancedScrollerCellView c)
        {
            if (c == null) return;
            c.transform.SetParent(recycledContainer, false);
            c.dataIndex = 0;
            c.cellIndex = 0;
            c.active = false;
            if (!recycledCells.Contains(c)) recycledCells.Add(c);
            cellViewVisibilityChanged?.Invoke(c);
        }

        public void ClearActive()
        {
            foreach (var c in activeCells.ToArray()) Recycle(c);
            activeCells.Clear();
        }
    }
}
