// Stands in for the engine's ScrollRect: normalized positions place the content by how much of it is hidden outside
// the viewport; a drag moves the content, its velocity is measured while dragging and carried on (inertia) after it,
// slowing by decelerationRate per second and stopping at the ends.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Scrolls content by drag and by inertia, with no movementType setting: a drag may carry the
    /// content past its ends, and inertia stops at an end with that axis's velocity zeroed, like
    /// Unity's Clamped mode. Unity's default Elastic mode instead resists the overshoot and springs
    /// the content back.
    /// </summary>
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public bool inertia = true;
        public float decelerationRate = 0.135f;
        [NonSerialized] Vector2 m_Velocity;
        [NonSerialized] bool m_Dragging;
        [NonSerialized] Vector2 m_PrevPosition;

        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }
        RectTransform viewRect => viewport != null ? viewport : GetComponent<RectTransform>();

        public float horizontalNormalizedPosition { get => GetNormalized(0); set => SetNormalized(value, 0); }
        public float verticalNormalizedPosition { get => GetNormalized(1); set => SetNormalized(value, 1); }
        public Vector2 normalizedPosition
        {
            get => new Vector2(GetNormalized(0), GetNormalized(1));
            set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
        }

        // The content's extent along an axis, in the viewport's local space, and the viewport's own.
        void Extents(int axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize)
        {
            Rect r = content.rect, v = viewRect.rect;
            Vector3 a = viewRect.InverseTransformPoint(content.TransformPoint(new Vector3(r.xMin, r.yMin, 0)));
            Vector3 b = viewRect.InverseTransformPoint(content.TransformPoint(new Vector3(r.xMax, r.yMax, 0)));
            float lo = axis == 0 ? a.x : a.y, hi = axis == 0 ? b.x : b.y;
            contentMin = Mathf.Min(lo, hi);
            contentSize = Mathf.Abs(hi - lo);
            viewMin = axis == 0 ? v.xMin : v.yMin;
            viewSize = axis == 0 ? v.width : v.height;
        }

        float GetNormalized(int axis)
        {
            Extents(axis, out float cMin, out float cSize, out float vMin, out float vSize);
            if (cSize <= vSize) return vMin > cMin ? 1 : 0;
            return (vMin - cMin) / (cSize - vSize);
        }

        void SetNormalized(float value, int axis)
        {
            Extents(axis, out float cMin, out float cSize, out float vMin, out float vSize);
            float shift = vMin - value * (cSize - vSize) - cMin;
            content.anchoredPosition += axis == 0 ? new Vector2(shift, 0) : new Vector2(0, shift);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            m_Dragging = true;
            m_Velocity = Vector2.zero;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging) return;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position - eventData.delta, eventData.pressEventCamera, out Vector2 from);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out Vector2 to);
            Vector2 d = to - from;
            content.anchoredPosition += new Vector2(horizontal ? d.x : 0, vertical ? d.y : 0);
        }

        public void OnEndDrag(PointerEventData eventData) => m_Dragging = false;

        internal override void EngineUpdate()
        {
            if (content == null) return;
            float dt = Time.unscaledDeltaTime;
            Vector2 pos = content.anchoredPosition;
            if (m_Dragging)
            {
                if (dt > 0) m_Velocity = Vector2.Lerp(m_Velocity, (pos - m_PrevPosition) / dt, dt * 10);
            }
            else if (!inertia)
                m_Velocity = Vector2.zero;
            else if (m_Velocity != Vector2.zero)
            {
                m_Velocity *= Mathf.Pow(decelerationRate, dt);
                if (m_Velocity.magnitude < 1) m_Velocity = Vector2.zero;
                content.anchoredPosition = pos + m_Velocity * dt;
                for (int axis = 0; axis < 2; axis++)
                {
                    float n = GetNormalized(axis);
                    if ((axis == 0 ? !horizontal : !vertical) || (n >= 0 && n <= 1)) continue;
                    SetNormalized(Mathf.Clamp01(n), axis);
                    m_Velocity = axis == 0 ? new Vector2(0, m_Velocity.y) : new Vector2(m_Velocity.x, 0);
                }
            }
            m_PrevPosition = content.anchoredPosition;
        }
    }
}
