using UnityEngine;

/// <summary>
/// Only holds a Controllers reference.
/// </summary>
public class TileController : MonoBehaviour {

	public Controllers ctrl;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
