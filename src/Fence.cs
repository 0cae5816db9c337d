/*
 * Turns a static fence into a physics body once an impact's speed times the other body's mass
 * exceeds MinImpactForce.
 */
using UnityEngine;

public class Fence : MonoBehaviour {


	float force = 0f;

	public float MinImpactForce = 1f;

	private Rigidbody body;
	public float MassOfFinalObject = 200f;
	
	void OnCollisionEnter(Collision collision)
	{
		force = collision.relativeVelocity.magnitude*collision.rigidbody.mass;
		if (force > MinImpactForce)
		{
			body = gameObject.AddComponent<Rigidbody>();
			body.mass = MassOfFinalObject;
			// Removing this component makes the conversion happen only once.
			Destroy(this);
		}
	}
}
