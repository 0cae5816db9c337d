/*
 * Gates the free-drive and carrier modes behind a truck purchase and uses a PlayerPrefs key to
 * remember that it was bought.
 */
using UnityEngine;

public class UITruckUnlock : MonoBehaviour {

	public GameObject unlockPopup;

	
	public GameObject freedrive;
	public GameObject carrier;

	void Awake(){
		// With the key present the unlock button hides and both mode colliders are on. Without the
		// key, both colliders are off.
		if(PlayerPrefs.HasKey("truck_2_unlocked")){
			NGUITools.SetActive(gameObject,false);
			freedrive.GetComponent<BoxCollider>().enabled = true;
			carrier.GetComponent<BoxCollider>().enabled = true;
		}else{
			freedrive.GetComponent<BoxCollider>().enabled = false;
			carrier.GetComponent<BoxCollider>().enabled = false;
		}
	}


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
		buyTruck();

	}

	/// <summary>
	/// Closes the unlock popup before starting the purchase for this item.
	/// </summary>
	public void buyTruck(){
		NGUITools.SetActive(unlockPopup,false);
		PaymentSystem.buyItem("truck_2_unlock",gameObject);
	}

	/// <summary>
	/// Stores the key so later Awakes take the unlocked branch, then enables both modes and hides
	/// this button.
	/// </summary>
	public void unlockTruck(){
		PlayerPrefs.SetInt("truck_2_unlocked", 1);
		freedrive.GetComponent<BoxCollider>().enabled = true;
		carrier.GetComponent<BoxCollider>().enabled = true;

			
		NGUITools.SetActive(gameObject,false);
	}


}
