// Stands in for the engine's Canvas and RenderMode. A root canvas in screen-space overlay covers the screen: its
// RectTransform is centred on the screen, sized to the screen divided by scaleFactor and scaled by it. In world space
// it is left where it is.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] float m_ScaleFactor = 1;
        public Camera worldCamera;

        public RenderMode renderMode { get => m_RenderMode; set { m_RenderMode = value; Fit(); } }
        public float scaleFactor { get => m_ScaleFactor; set { m_ScaleFactor = value > 0 ? value : 1; Fit(); } }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;

        internal override void OnEngineAwake() => Fit();
        internal override void EngineUpdate() => Fit();

        void Fit()
        {
            RectTransform rt = transform as RectTransform;
            if (rt == null || m_RenderMode != RenderMode.ScreenSpaceOverlay || !isRootCanvas) return;
            rt.anchorMin = rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width / m_ScaleFactor, Screen.height / m_ScaleFactor);
            rt.localScale = new Vector3(m_ScaleFactor, m_ScaleFactor, m_ScaleFactor);
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }
}
