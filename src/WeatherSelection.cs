using UnityEngine;

/// <summary>
/// Only moves on to the difficulty panel; it stores no choice.
/// </summary>
public class WeatherSelection : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){

		MenuController.getInstance().Show("DifficultyPanel");
	}
}
