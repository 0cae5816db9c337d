using UnityEngine;
using System.Collections;

public class preGame : MonoBehaviour {


	// Use this for initialization
	void Awake () {
		
		// Frees memory from the previous scene before the one-second wait that leads into the game
		// scene.
		System.GC.Collect(); 
		Resources.UnloadUnusedAssets ();
	}


	void Start () {
		StartCoroutine("LoadGame");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator LoadGame(){
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("game");
	}
}
