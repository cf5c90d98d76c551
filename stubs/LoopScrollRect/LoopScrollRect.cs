// Stands in for LoopScrollRect, the vendored recycling scroll list (UnityEngine.UI) that
// LoopVerticalScrollRect derives from and InfinitScrollWaper drives: a small working replacement.
// Items are cloned from the template the scene assigns and laid out along the axis inside content,
// in rows of the grid's fixed column count (one without a grid). The view is the viewport (or this
// object's own RectTransform), with content anchored at its leading edge; content.anchoredPosition
// is the scroll position. Each frame the subclass's UpdateItems adds and removes rows at both ends.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public abstract class LoopScrollRect : MonoBehaviour
    {
        public GameObject template;
        public RectTransform content;
        public RectTransform viewport;
        public int totalCount;
        public Action<Transform, int> onInstantiateItem;

        protected int directionSign = 1;
        protected float threshold = 0;
        protected GridLayoutGroup m_GridLayout;

        protected int itemTypeStart = 0;
        protected int itemTypeEnd = 0;
        // Shown items in index order, and the distance along the axis from content's origin to the
        // first of them (grows as rows leave the start, shrinks as they come back).
        private List<RectTransform> items = new List<RectTransform>();
        private float startOffset = 0;

        protected abstract float GetSize(RectTransform item);
        protected abstract float GetDimension(Vector2 vector);
        protected abstract Vector2 GetVector(float value);
        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        protected float contentSpacing
        {
            get { return m_GridLayout != null ? GetDimension(m_GridLayout.spacing) : 0; }
        }

        private int contentConstraintCount
        {
            get { return m_GridLayout != null && m_GridLayout.constraintCount > 0 ? m_GridLayout.constraintCount : 1; }
        }

        protected virtual void Awake()
        {
            if (content != null)
            {
                m_GridLayout = content.GetComponent<GridLayoutGroup>();
            }
        }

        /// <summary>
        /// Drops the shown items, puts the row holding offset at the leading edge of the view and
        /// fills the view from there.
        /// </summary>
        public void RefillCells(int offset = 0)
        {
            RemoveAll();
            itemTypeStart = Math.Max(0, Math.Min(offset, totalCount));
            itemTypeStart -= itemTypeStart % contentConstraintCount;
            itemTypeEnd = itemTypeStart;
            startOffset = 0;
            content.anchoredPosition = new Vector2(0, 0);
            Refresh();
        }

        /// <summary>
        /// Empties the list; it stays empty until the next RefillCells.
        /// </summary>
        public void ClearCells()
        {
            RemoveAll();
            totalCount = 0;
            itemTypeStart = 0;
            itemTypeEnd = 0;
            startOffset = 0;
        }

        protected virtual void LateUpdate()
        {
            if (content != null && totalCount > 0)
            {
                Refresh();
            }
        }

        private void Refresh()
        {
            if (UpdateItems(GetViewBounds(), GetContentBounds()))
            {
                Relayout();
            }
        }

        private Bounds GetViewBounds()
        {
            RectTransform view = viewport != null ? viewport : transform as RectTransform;
            Rect rect = view.rect;
            return AxisBounds(0, directionSign * GetDimension(new Vector2(rect.width, rect.height)));
        }

        private Bounds GetContentBounds()
        {
            float position = GetDimension(content.anchoredPosition);
            float length = 0;
            for (int i = 0; i < items.Count; i += contentConstraintCount)
            {
                length += GetSize(items[i]);
            }
            return AxisBounds(position + directionSign * startOffset, position + directionSign * (startOffset + length));
        }

        private Bounds AxisBounds(float a, float b)
        {
            Vector2 center = GetVector((a + b) / 2);
            Vector2 size = GetVector(Math.Abs(b - a));
            return new Bounds(new Vector3(center.x, center.y, 0), new Vector3(size.x, size.y, 0));
        }

        /// <summary>
        /// Places every shown item: rows along the axis from startOffset, columns across it.
        /// </summary>
        private void Relayout()
        {
            int columns = contentConstraintCount;
            Vector2 across = new Vector2(0, 0);
            if (m_GridLayout != null)
            {
                Vector2 cell = m_GridLayout.cellSize + m_GridLayout.spacing;
                across = cell - GetVector(GetDimension(cell));
            }
            float distance = startOffset;
            for (int i = 0; i < items.Count; i += columns)
            {
                for (int c = 0; c < columns && i + c < items.Count; c++)
                {
                    items[i + c].anchoredPosition = GetVector(directionSign * distance) + across * c;
                }
                distance += GetSize(items[i]);
            }
        }

        private RectTransform NewItem(int index, int at)
        {
            GameObject go = Object.Instantiate(template);
            RectTransform item = go.transform as RectTransform;
            item.SetParent(content);
            go.SetActive(true);
            items.Insert(at, item);
            if (onInstantiateItem != null)
            {
                onInstantiateItem(item, index);
            }
            return item;
        }

        private float RowSize(RectTransform item)
        {
            float size = GetSize(item);
            // Removal waits for an overhang of a whole row, so a row is not added and removed on
            // alternate frames.
            threshold = Math.Max(threshold, size);
            return size;
        }

        /// <summary>
        /// Adds the next row after the last shown item; returns its size, 0 when none is left.
        /// </summary>
        protected float NewItemAtEnd()
        {
            if (itemTypeEnd >= totalCount) return 0;
            RectTransform first = null;
            for (int c = 0; c < contentConstraintCount && itemTypeEnd < totalCount; c++)
            {
                RectTransform item = NewItem(itemTypeEnd, items.Count);
                if (first == null) first = item;
                itemTypeEnd++;
            }
            return RowSize(first);
        }

        /// <summary>
        /// Adds the row before the first shown item; returns its size, 0 at the first row.
        /// </summary>
        protected float NewItemAtStart()
        {
            if (itemTypeStart <= 0) return 0;
            RectTransform first = null;
            for (int c = 0; c < contentConstraintCount && itemTypeStart > 0; c++)
            {
                itemTypeStart--;
                first = NewItem(itemTypeStart, 0);
            }
            float size = RowSize(first);
            startOffset -= size;
            return size;
        }

        /// <summary>
        /// Removes the last shown row; returns its size, 0 when nothing is shown.
        /// </summary>
        protected float DeleteItemAtEnd()
        {
            if (items.Count == 0) return 0;
            int count = (itemTypeEnd - itemTypeStart) % contentConstraintCount;
            if (count == 0) count = contentConstraintCount;
            float size = GetSize(items[items.Count - count]);
            for (int c = 0; c < count; c++)
            {
                RemoveItem(items.Count - 1);
                itemTypeEnd--;
            }
            return size;
        }

        /// <summary>
        /// Removes the first shown row; returns its size, 0 when nothing is shown.
        /// </summary>
        protected float DeleteItemAtStart()
        {
            if (items.Count == 0) return 0;
            float size = GetSize(items[0]);
            for (int c = 0; c < contentConstraintCount && items.Count > 0; c++)
            {
                RemoveItem(0);
                itemTypeStart++;
            }
            startOffset += size;
            return size;
        }

        private void RemoveItem(int at)
        {
            Object.Destroy(items[at].gameObject);
            items.RemoveAt(at);
        }

        private void RemoveAll()
        {
            while (items.Count > 0)
            {
                RemoveItem(items.Count - 1);
            }
        }
    }
}
