/*
 * Handles the truck's reset, placement, trailer coupling, lights and driving statistics. Placement
 * methods freeze truck and trailer as kinematic bodies. activate releases both and starts a
 * coroutine that adds distance travelled every five seconds. A CharacterJoint on the truck marks
 * the trailer as coupled: connectTrailer adds one tied to the trailer's body, disconnectTrailer
 * destroys it and parks the trailer. Obstacle hits cost time through GameController and feed an
 * obstacle counter and achievements.
 */
using UnityEngine;
using System.Collections;

public class Truck : MonoBehaviour {

	public Levels.TruckTypes   truckType;
	public Truck               kidsMode;
	public GameObject          trailer;
	private CharacterJoint     characterJoint;
	public TruckLights         lights;

	private Vector3 lastPosition = Vector3.zero;
	
	
	/// <summary>
	/// The trailer's start differs from the truck's only in z, about 0.9993 units further along.
	/// </summary>
	private Vector3 initTruckPosition   = new Vector3(-128.405f, 100.6f, 417.0199f);
	private Vector3 initTrailerPosition = new Vector3(-128.405f, 100.6f, 418.0192f);

	public void moveToInit(){
		gameObject.transform.position = initTruckPosition;
		gameObject.transform.rotation = Quaternion.AngleAxis(180, gameObject.transform.up);
		
		trailer.transform.rotation = Quaternion.AngleAxis(180, trailer.transform.up);
		trailer.transform.position = initTrailerPosition;
		
		
		// Velocities are cleared while non-kinematic, then both bodies are frozen until activate.
		gameObject.rigidbody.isKinematic = false;
		gameObject.rigidbody.velocity = Vector3.zero;
		gameObject.rigidbody.angularVelocity = Vector3.zero;
		gameObject.rigidbody.isKinematic = true;
		
		trailer.rigidbody.isKinematic = false;
		trailer.rigidbody.velocity = Vector3.zero;
		trailer.rigidbody.angularVelocity = Vector3.zero;
		trailer.rigidbody.isKinematic = true;
	}

	public void moveTo(Transform trans){
		// Both resets run first so the moved truck and trailer start at rest; the trailer gets the
		// same position and rotation as the truck.
		restart();
		trailer.GetComponent<Trailer>().restart ();
		
		gameObject.transform.position = trans.position;
		gameObject.transform.rotation = trans.rotation;
		trailer.transform.rotation   = trans.rotation;
		trailer.transform.position   = trans.position;

		Debug.Log(trans.position);
		Debug.Log(trailer.transform.position);
	}

	public void activate(){
		
		rigidbody.isKinematic = false;
		trailer.rigidbody.isKinematic = false;
		
		Debug.Log("ACTIVE");
		// Started by name so restart can stop it with StopCoroutine by the same name.
		StartCoroutine("checkDistance");
	}

	public void moveTrailerTo(Transform trans){
		trailer.transform.rotation   = trans.rotation;
		trailer.transform.position   = trans.position;

		Debug.Log("move trailer");
	}

	public void restart(){

		StopCoroutine("checkDistance");
		// The next drive counts from its own first position, not from where this one ended.
		lastPosition = Vector3.zero;

		gameObject.rigidbody.isKinematic = false;
		gameObject.rigidbody.velocity = Vector3.zero;
		gameObject.rigidbody.angularVelocity = Vector3.zero;
		gameObject.rigidbody.isKinematic = true;

		gameObject.transform.rotation = Quaternion.identity;

		gameObject.GetComponent<Drivetrain>().StartEngine();

		trailer.GetComponent<Trailer>().restart();

	}

	public void disconnectTrailer(){
		CharacterJoint cj = GetComponent<CharacterJoint>();
		// The joint is kept in characterJoint before it is destroyed.
		characterJoint    = cj;

		Destroy(cj);

		// With the trailer detached, both the truck and the trailer are frozen in place.
		rigidbody.isKinematic = true;

		trailer.GetComponent<Trailer>().activate();

		Debug.Log(characterJoint);
	}

	public void connectTrailer(){
		// TrailerJoint connects only while the truck has no CharacterJoint, so this joint is what
		// marks the trailer as coupled.
		CharacterJoint joint = gameObject.AddComponent<CharacterJoint>();
		joint.connectedBody = trailer.rigidbody;

		trailer.GetComponent<Trailer>().disactivate();

		rigidbody.isKinematic = false;
	}

	public void turnOnLights(){
		// Lights change only while the trailer body is non-kinematic; a gear above zero lights
		// white, zero or below lights red.
		if(!trailer.rigidbody.isKinematic && lights != null){
			if(gameObject.GetComponent<Drivetrain>().gear > 0){
				lights.turnWhite();
			}else{
				lights.turnRed();
			}
		}
	}

	public void turnOffLights(){
		if(!trailer.rigidbody.isKinematic && lights != null){
			lights.turnOff();
		}
	}

	void OnCollisionEnter(Collision col) {

		Debug.Log(col.collider.name);

		if(col.gameObject.tag == "Obstacle"){
			

			Obstacle obstacle = col.gameObject.GetComponent<Obstacle>();
			int points = 0;
			if(obstacle != null){
				points = col.gameObject.GetComponent<Obstacle>().points;
			}else{
				points = 5;
			}

			GameController.getInstance().setFailTime(points);
			UIObstacle.getInstance().showUI(points);	
			
			col.gameObject.tag = "Obstacle_Done";
			
			// The count is stored as a float and starts at 1 on the first hit.
			if(PlayerPrefs.HasKey("truck_obstacle")){
				float count = PlayerPrefs.GetFloat("truck_obstacle");
				
				PlayerPrefs.SetFloat("truck_obstacle", count + 1);
			}else{
				PlayerPrefs.SetFloat("truck_obstacle", 1);
			}
			
			TruckerAchievements.updateAchievements("obstacle");
		}
	}	

	IEnumerator checkDistance() {
		while (true){
			yield return new WaitForSeconds (5f);
			
			// A zero lastPosition means no sample yet, so the first tick after restart only
			// records a position. Each later tick adds the straight-line distance, such as 30 for
			// samples 30 units apart.
			if(lastPosition != Vector3.zero){			
				float distance = Vector3.Distance(lastPosition, transform.position);
				
				if(PlayerPrefs.HasKey("truck_distance")){
					PlayerPrefs.SetFloat("truck_distance", distance + PlayerPrefs.GetFloat("truck_distance"));
				}else{
					PlayerPrefs.SetFloat("truck_distance", distance);
				}
				
				TruckerAchievements.updateAchievements("distance");
			}
			
			lastPosition = transform.position;
		}
	}
	
}
