/*
 * Yes hides the popup and restarts the game; No only hides it.
 */
using UnityEngine;

public class UIConfirmPopup : MonoBehaviour {

	void Yes(){
		NGUITools.SetActive(gameObject, false);
		GameController.getInstance().restartGame();
	}

	void No(){
		NGUITools.SetActive(gameObject, false);
	}
}
