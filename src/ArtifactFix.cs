/*
 * Pushes the vertices of a mesh found under this object outward along their normals by
 * normalScale. It edits the shared mesh asset, so every object that uses that mesh changes too.
 */
using UnityEngine;
using System.Linq;


public class ArtifactFix : MonoBehaviour {
	
	public float factor;
	public float normalScale;
	public void ScaleMeshes () {
		Mesh[] meshes = this.GetComponentsInChildren<MeshFilter> ().Select (m => m.sharedMesh).ToArray ();
		for (int p = meshes.Length - 1; p < meshes.Length; p++) {
			Mesh mesh = meshes [p];
			Vector3[] vertices = mesh.vertices;
			Vector3[] normals = mesh.normals;
			for (int i = 0; i < vertices.Length; i++) {
				Vector3 newPosition = vertices [i];
				Vector3 normal = normals [i];
				// The normal is normalized, so the shift is exactly normalScale: a normal of
				// (0,2,0) with normalScale 0.01 moves the vertex 0.01 up.
				newPosition += normal.normalized * normalScale;
				vertices[i] = newPosition;
			}
			// mesh.vertices returns a copy, so the edited array has to be assigned back before the
			// mesh changes.
			mesh.vertices = vertices;
		}
	}

}
