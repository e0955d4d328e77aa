// Stands in for the engine's Canvas and RenderMode. A root canvas in screen-space overlay covers the screen: its
// RectTransform is centred on the screen, sized to the screen divided by scaleFactor and scaled by it. In world space
// it has the layout the scene placed it with: what the overlay drove is given back when the canvas leaves it.
using System;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] float m_ScaleFactor = 1;
        public Camera worldCamera;
        [NonSerialized] bool m_Driven;
        [NonSerialized] Vector3 m_ScenePosition, m_SceneScale;
        [NonSerialized] Vector2 m_SceneSize, m_SceneAnchorMin, m_SceneAnchorMax, m_ScenePivot;

        public RenderMode renderMode { get => m_RenderMode; set { m_RenderMode = value; Fit(); } }
        public float scaleFactor { get => m_ScaleFactor; set { m_ScaleFactor = value > 0 ? value : 1; Fit(); } }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;

        internal override void OnEngineAwake() => Fit();
        internal override void EngineUpdate() => Fit();

        void Fit()
        {
            RectTransform rt = transform as RectTransform;
            if (rt == null || !isRootCanvas) return;
            if (m_RenderMode != RenderMode.ScreenSpaceOverlay)
            {
                if (!m_Driven) return;
                m_Driven = false;
                rt.localPosition = m_ScenePosition; rt.localScale = m_SceneScale; rt.sizeDelta = m_SceneSize;
                rt.anchorMin = m_SceneAnchorMin; rt.anchorMax = m_SceneAnchorMax; rt.pivot = m_ScenePivot;
                return;
            }
            if (!m_Driven)
            {
                m_Driven = true;
                m_ScenePosition = rt.localPosition; m_SceneScale = rt.localScale; m_SceneSize = rt.sizeDelta;
                m_SceneAnchorMin = rt.anchorMin; m_SceneAnchorMax = rt.anchorMax; m_ScenePivot = rt.pivot;
            }
            rt.anchorMin = rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width / m_ScaleFactor, Screen.height / m_ScaleFactor);
            rt.localScale = new Vector3(m_ScaleFactor, m_ScaleFactor, m_ScaleFactor);
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }
}
