// Stands in for the engine's GridLayoutGroup: while enabled it lays its active children out each frame in cells of
// cellSize, spacing apart, inside the padding, from the top-left corner, filling rows (startAxis Horizontal) or
// columns (Vertical) as far as the panel's size allows.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class GridLayoutGroup : MonoBehaviour
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        public RectOffset padding = new RectOffset();
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing = Vector2.zero;
        public Axis startAxis = Axis.Horizontal;

        internal override void EngineUpdate()
        {
            RectTransform panel = GetComponent<RectTransform>();
            Rect r = panel.rect;
            float stepX = cellSize.x + spacing.x, stepY = cellSize.y + spacing.y;
            int perRow = Mathf.Max(1, Mathf.FloorToInt((r.width - padding.horizontal + spacing.x + 0.001f) / stepX));
            int perColumn = Mathf.Max(1, Mathf.FloorToInt((r.height - padding.vertical + spacing.y + 0.001f) / stepY));
            int i = 0;
            for (int n = 0; n < panel.childCount; n++)
            {
                RectTransform child = panel.GetChild(n) as RectTransform;
                if (child == null || !child.gameObject.activeSelf) continue;
                int col = startAxis == Axis.Horizontal ? i % perRow : i / perColumn;
                int row = startAxis == Axis.Horizontal ? i / perRow : i % perColumn;
                i++;
                child.anchorMin = child.anchorMax = new Vector2(0, 1);
                child.sizeDelta = cellSize;
                child.anchoredPosition = new Vector2(
                    r.xMin + padding.left + col * stepX + cellSize.x * child.pivot.x,
                    r.yMax - padding.top - row * stepY - cellSize.y * (1 - child.pivot.y));
            }
        }
    }
}
