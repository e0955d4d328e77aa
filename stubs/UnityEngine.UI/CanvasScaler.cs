// Stands in for the engine's CanvasScaler (sets its Canvas's scale factor from the screen size: a constant factor, or
// the screen against a reference resolution, matching width or height or between) and GraphicRaycaster (the camera
// through which pointer positions reach its canvas: none for an overlay canvas).
using System;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }

        public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
        public float scaleFactor = 1;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;

        internal override void OnEngineAwake() => Apply();
        internal override void EngineUpdate() => Apply();

        void Apply()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null) return;
            if (canvas.renderMode == RenderMode.WorldSpace) { canvas.scaleFactor = 1; return; }
            if (uiScaleMode == ScaleMode.ConstantPixelSize) { canvas.scaleFactor = scaleFactor; return; }
            float logWidth = (float)Math.Log(Screen.width / referenceResolution.x, 2);
            float logHeight = (float)Math.Log(Screen.height / referenceResolution.y, 2);
            canvas.scaleFactor = (float)Math.Pow(2, Mathf.Lerp(logWidth, logHeight, matchWidthOrHeight));
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : MonoBehaviour
    {
        public Camera eventCamera => CameraFor(GetComponent<Canvas>());

        internal static Camera CameraFor(Canvas canvas)
        {
            if (canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay) return null;
            return canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
        }
    }
}
