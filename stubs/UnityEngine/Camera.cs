// Stands in for the engine's Camera (orthographic projection over the Screen's size; main is the camera tagged
// MainCamera) and RectTransformUtility with that projection (a null camera means a screen-space overlay).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public float fieldOfView = 60;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                    if (go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
        public float aspect => (float)Screen.width / Screen.height;

        // Screen (pixels, z = distance in front of the camera) to world, and back.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // The projection is always orthographic here, ignoring orthographic and fieldOfView,
            // where Unity projects in perspective when orthographic is false.
            float x = (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect;
            float y = (p.y / Screen.height - 0.5f) * 2 * orthographicSize;
            return transform.position + transform.rotation * new Vector3(x, y, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3((v.x / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, (v.y / (2 * orthographicSize) + 0.5f) * Screen.height, v.z);
        }
    }

    public static class RectTransformUtility
    {
        static Vector3 ToWorld(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (cam == null) return new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            Vector3 w = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
            return new Vector3(w.x, w.y, rect.position.z);
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(ToWorld(rect, screenPoint, cam));
            // Always true here, while Unity returns false when the screen point cannot be
            // projected onto the rectangle's plane.
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local);
            return rect.rect.Contains(local);
        }
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }

    public struct LayerMask
    {
        int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };
    }
}
