// Stands in for the engine's Renderer, MeshRenderer, LineRenderer and TrailRenderer: materials (material is the
// renderer's own copy, made from the shared one on first access), enabled, line positions and widths, trail time.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] m_Materials = new Material[1];
        [NonSerialized] Material[] m_Own;

        public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set => SetShared(0, value); }
        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set { m_Materials = (Material[])value.Clone(); m_Own = null; } }
        public Material material { get => Own(0); set => SetShared(0, value); }
        public Material[] materials
        {
            get { var all = new Material[m_Materials.Length]; for (int i = 0; i < all.Length; i++) all[i] = Own(i); return all; }
            set => sharedMaterials = value;
        }

        void SetShared(int i, Material m)
        {
            if (m_Materials.Length == 0) m_Materials = new Material[1];
            m_Materials[i] = m;
        }

        // The renderer's own instance of material i: a copy of the shared one the first time, kept after that.
        Material Own(int i)
        {
            if (m_Materials.Length == 0) m_Materials = new Material[1];
            if (m_Own == null || m_Own.Length != m_Materials.Length) m_Own = new Material[m_Materials.Length];
            if (m_Own[i] == null || !ReferenceEquals(m_Own[i], m_Materials[i]))
            {
                Material src = m_Materials[i];
                m_Own[i] = m_Materials[i] = src == null ? new Material((Shader)null) : new Material(src) { name = src.name.EndsWith(" (Instance)") ? src.name : src.name + " (Instance)" };
            }
            return m_Own[i];
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        Vector3[] m_Positions = new Vector3[2];
        public float startWidth = 1, endWidth = 1;

        public int numPositions => m_Positions.Length;
        public void SetVertexCount(int count) => Array.Resize(ref m_Positions, Math.Max(0, count));
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            m_Positions[index] = position;
        }
        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5;
    }
}
