using UnityEngine;

/// <summary>
/// Obstacle that registers itself with Levels and can be put back where it started when a level
/// restarts.
/// </summary>
public class Obstacle : MonoBehaviour {

	/// <summary>
	/// Penalty passed to setFailTime when the truck or trailer hits it.
	/// </summary>
	public int points = 5;

	private Vector3 tmpPosition;
	private Quaternion tmpRotation;

	// Use this for initialization
	void Awake () {
		tmpPosition = gameObject.transform.position;
		tmpRotation = gameObject.transform.rotation;

		Levels.getInstance().addObstalce(this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void restart(){
		// Resets the tag so that a hit counted earlier ("Obstacle_Done") can be penalised again.
		gameObject.tag = "Obstacle";
		gameObject.transform.position = tmpPosition;
		gameObject.transform.rotation = tmpRotation;
		
		if (gameObject.rigidbody){ // if it has ...
			// Setting velocity on a kinematic body has no effect, so the reset is skipped there.
			if (!gameObject.rigidbody.isKinematic){ // ... and not kinematic
				gameObject.rigidbody.velocity = Vector3.zero; // stop all currents movement
				gameObject.rigidbody.angularVelocity = Vector3.zero;
			}
		}
		
	}
}
