using UnityEngine;

/// <summary>
/// The popup that asks the player to rate the game.
/// </summary>
public class RatePopup : MonoBehaviour {

	public void Show(){
		NGUITools.SetActive(gameObject, true);
	}
}

/// <summary>
/// Holds the rate popup; found by the GameObject name "Rate".
/// </summary>
public class Rate : MonoBehaviour {

	public RatePopup ratePopup;

	private static Rate _instance = null;

	public static Rate getInstance(){
		if(_instance == null){
			_instance = GameObject.Find("Rate").GetComponent<Rate>();
		}
		return _instance;
	}
}
