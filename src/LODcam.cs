using UnityEngine;

public class LODcam : MonoBehaviour {

	public float[] lodDistances = new float[32];

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Reapplied every frame, with one entry per layer. Unity treats 0 as the camera's far clip
		// plane.
		Camera.main.layerCullDistances = lodDistances;
	}
}
