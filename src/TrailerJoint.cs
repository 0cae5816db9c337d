using UnityEngine;

public class TrailerJoint : MonoBehaviour {

	public Truck truck;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Connects only when the trigger collider has the same name as this object and the trailer
	/// is not connected yet.
	/// </summary>
	void OnTriggerEnter(Collider col){

		Debug.Log(col.name);

		if(col.name == gameObject.name && truck.GetComponent<CharacterJoint>() == null){
			// Kinematic here is cleared again by connectTrailer right after.
			truck.rigidbody.isKinematic = true;
			truck.GetComponent<Truck>().connectTrailer();
		}

	}

	void OnTriggerExit(Collider col){

		if(col.name == gameObject.name){

		}

	}

}
