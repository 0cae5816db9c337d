// Stand-in for the engine's standard asset MeshCombineUtility: joins meshes into one, each moved
// by its own transform.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility {
	public struct MeshInstance {
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>The vertices of every instance, moved by its transform, and the triangles of its chosen submesh.</summary>
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips) {
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance c in combines) {
			int offset = vertices.Count;
			foreach (Vector3 v in c.mesh.vertices) vertices.Add(c.transform.MultiplyPoint(v));
			foreach (int i in c.mesh.GetTriangles(c.subMeshIndex)) triangles.Add(i + offset);
		}
		Mesh mesh = new Mesh { name = "Combined Mesh", vertices = vertices.ToArray() };
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
