// The host's hand on the UI (no engine counterpart): clicks an active Button or Toggle found by its GameObject's name,
// and drags a UI object by a screen distance, sending begin-drag, drag and end-drag to its shown handlers.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public static class UIHost
    {
        public static bool Click(string name)
        {
            foreach (Button b in Object.FindObjectsOfType<Button>())
                if (b.gameObject.name == name && b.Click()) return true;
            foreach (Toggle t in Object.FindObjectsOfType<Toggle>())
                if (t.gameObject.name == name && t.Click()) return true;
            return false;
        }

        public static bool Drag(string name, Vector2 delta)
        {
            GameObject go = GameObject.Find(name);
            RectTransform rt = go != null ? go.GetComponent<RectTransform>() : null;
            if (rt == null) return false;
            Camera cam = GraphicRaycaster.CameraFor(go.GetComponentInParent<Canvas>());
            Vector2 start = cam == null ? (Vector2)rt.position : (Vector2)cam.WorldToScreenPoint(rt.position);
            var data = new PointerEventData { position = start, pressEventCamera = cam };
            MonoBehaviour[] shown = go.GetComponents<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToArray();
            foreach (IBeginDragHandler h in shown.OfType<IBeginDragHandler>()) h.OnBeginDrag(data);
            data.delta = delta;
            data.position = start + delta;
            foreach (IDragHandler h in shown.OfType<IDragHandler>()) h.OnDrag(data);
            foreach (IEndDragHandler h in shown.OfType<IEndDragHandler>()) h.OnEndDrag(data);
            return true;
        }
    }
}
