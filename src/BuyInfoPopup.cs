/*
 * Shows payment progress messages in a popup. changeStatus activates it and sets the text. A final
 * status (no connection, payment failure or success) is hidden by Update two seconds later, while
 * pending stays open until another status or a click.
 */
using UnityEngine;

public class BuyInfoPopup : MonoBehaviour {

	private float timer = 0;
	private bool closeStatus = false;

	public UILabel label;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(closeStatus){

			timer += Time.deltaTime;

			if(timer > 2){

				timer = 0;
				closeStatus = false;

				NGUITools.SetActive(gameObject, false);
			}
		}

	}

	public void OnClick(){
		NGUITools.SetActive(gameObject, false);
	}

	public void changeStatus(string type){
		timer = 0;

		NGUITools.SetActive(gameObject, true);

		Debug.Log("change: " + type);

		// An unknown type still shows the popup but keeps the previous text and close behaviour.
		switch(type){
			case "pending":
				label.text = "Connecting...";
				closeStatus = false;
				break;
			case "internet_error":
				label.text = "No connection";
				closeStatus = true;
				
				break;
			case "buy_error":
				label.text = "Payment failed";
				
				closeStatus = true;
				break;
			case "end":
				label.text = "Payment successful";
				Debug.Log("Payment Successful");
				closeStatus = true;
				
				break;
		}
	}
}
