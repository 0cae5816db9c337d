/*
 * Rotates this object's mesh vertices 180 degrees about the Y axis on Awake, turning the model
 * around its pivot.
 */
using UnityEngine;

public class RotatePivot180 : MonoBehaviour {

	private Quaternion Rotation;

	void Awake () {
		Rotation = Quaternion.AngleAxis(180, Vector3.up);
		
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
		
		for (int i = 0; i < vertices.Length; i++)
		{
			vertices[i] = Rotation * vertices[i];
			mesh.vertices = vertices;
			mesh.RecalculateNormals();
		}
	}
}
