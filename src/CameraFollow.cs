using UnityEngine;

/// <summary>
/// Follows the target from one of several views, each an offset turned with the target.
/// </summary>
public class CameraFollow : MonoBehaviour {

	public Transform target;
	public Vector3[] views;
	public int orientation = 0;

	void Update () {
		transform.position = target.position + target.rotation * views[orientation];
		transform.rotation = target.rotation;
	}

	public void changeOrientation(int newOrientation){
		orientation = newOrientation;
	}
}
