/*
 * Forces a garbage collection on Awake, then loads the "menu" scene in Start.
 */
using UnityEngine;


public class preMenu : MonoBehaviour {


	private string lastEvent = string.Empty;

	private string lastPlacement = string.Empty;

	// Use this for initialization
	void Awake () {
	
		System.GC.Collect();
	}


	void Start () {

		Application.LoadLevel("menu");

	}
}
