/*
 * Each physics step, measures how far each wheel's suspension is extended and draws the resulting
 * anti-roll force as debug rays at the grounded wheels.
 */
using UnityEngine;

public class RollBar : MonoBehaviour {
	public  WheelCollider WheelL;
	public  WheelCollider WheelR;
	float AntiRoll = 500000.0f;
	
	void FixedUpdate () {
		WheelHit hit;
		// A wheel off the ground counts as fully extended, travel 1.
		float travelL = 1.0f;
		float travelR = 1.0f;
		
		bool groundedL = WheelL.GetGroundHit(out hit);
		if (groundedL)
			travelL = (-WheelL.transform.InverseTransformPoint(hit.point).y - WheelL.radius) / WheelL.suspensionDistance;
		
		bool groundedR = WheelR.GetGroundHit(out hit);
		if (groundedR)
			travelR = (-WheelR.transform.InverseTransformPoint(hit.point).y - WheelR.radius) / WheelR.suspensionDistance;
		
		// Example: travel 0.3 left and 0.5 right gives (0.3 - 0.5) * 500000 = -100000.
		float antiRollForce = (travelL - travelR) * AntiRoll;
		
		if (groundedL)
			Debug.DrawRay(WheelL.transform.position, WheelL.transform.up *-antiRollForce);
		if (groundedR)
			Debug.DrawRay(WheelR.transform.position, WheelR.transform.up *antiRollForce);
		
	}
	
	
	void Start () {
	
	}
	
	
	void Update () {
	
	}
}
