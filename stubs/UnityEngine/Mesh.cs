// Stands in for the engine's Mesh and MeshFilter: a mesh holds vertices and normals (reading them gives a copy);
// MeshFilter.mesh is the filter's own copy of the shared mesh, made on first access.
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];

        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])value.Clone(); }
        public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = (Vector3[])value.Clone(); }

        internal override void AfterMemberwiseClone()
        {
            m_Vertices = (Vector3[])m_Vertices.Clone();
            m_Normals = (Vector3[])m_Normals.Clone();
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] Mesh m_Own;

        public Mesh mesh
        {
            get
            {
                if (!ReferenceEquals(m_Own, sharedMesh) || m_Own == null)
                    m_Own = sharedMesh = sharedMesh == null ? new Mesh() : Instantiate(sharedMesh);
                return m_Own;
            }
            set => sharedMesh = value;
        }
    }
}
