/*
 * Resets, parks and scores the trailer: activate freezes it on its leg when detached, disactivate
 * hands it back to physics when coupled, and obstacle hits cost time.
 */
using UnityEngine;

public class Trailer : MonoBehaviour {

	public GameObject leg;
	public GameObject sign;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void restart(){

		// Velocities are cleared with the body non-kinematic, then it is frozen again until
		// Truck.activate releases it.
		gameObject.rigidbody.isKinematic = false;
		gameObject.rigidbody.velocity = Vector3.zero;
		gameObject.rigidbody.angularVelocity = Vector3.zero;
		gameObject.rigidbody.isKinematic = true;

		gameObject.transform.rotation = Quaternion.identity;
		
		NGUITools.SetActive(sign, false);
	}

	public void activate(){
		leg.SetActive(true);
		rigidbody.isKinematic = true;

		if(sign != null){
			NGUITools.SetActive(sign, true);
		}
	}

	public void disactivate(){
		leg.SetActive(false);
		rigidbody.isKinematic = false;

		if(sign != null){
			NGUITools.SetActive(sign, false);
		}
	}

	void OnCollisionEnter(Collision col) {

		
		if(col.gameObject.tag == "Obstacle"){
			Debug.Log("Remove Points");
			// Tagged objects without an Obstacle component cost 5, as they do for the truck.
			Obstacle obstacle = col.gameObject.GetComponent<Obstacle>();
			int points = obstacle != null ? obstacle.points : 5;
			GameController.getInstance().setFailTime(points);
			
			UIObstacle.getInstance().showUI(points);
			
			// The new tag keeps the same obstacle from counting twice until Obstacle.restart sets
			// it back.
			col.gameObject.tag = "Obstacle_Done";
		}
	}
}
