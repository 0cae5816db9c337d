/*
 * Gates kids mode behind a purchase and uses a PlayerPrefs key to remember that it was bought.
 */
using UnityEngine; 

public class UIModeUnlock : MonoBehaviour {

	public GameObject kidsMode;

	void Awake(){
		// With the key present the unlock button hides itself and kids mode is clickable. Without
		// the key, kids mode's collider is off.
		if(PlayerPrefs.HasKey("kids_mode_unlocked")){
			NGUITools.SetActive(gameObject,false);
			kidsMode.GetComponent<BoxCollider>().enabled = true;
		}else{

			kidsMode.GetComponent<BoxCollider>().enabled = false;
		}
	}


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
		PaymentSystem.buyItem("kids_mode_unlock",gameObject);
	}

	/// <summary>
	/// Stores the key so later Awakes take the unlocked branch, then applies that same state now.
	/// </summary>
	public void unlockMode(){
		PlayerPrefs.SetInt("kids_mode_unlocked", 1);
		kidsMode.GetComponent<BoxCollider>().enabled = true;
		NGUITools.SetActive(gameObject,false);
	}
}
