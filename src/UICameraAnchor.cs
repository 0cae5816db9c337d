/*
 * Eases this object toward a target, or back to its starting position, for one second after each
 * moveTo or moveToOrigin call.
 */
using UnityEngine;

public class UICameraAnchor : MonoBehaviour {

	private bool isMoving = false;

	private Vector3 targetPosition = Vector3.zero;
	
	private Vector3 origin = Vector3.zero;

	private float  timer  = 0;

	// Use this for initialization
	void Start () {
		origin = transform.position;
	}

	// Update is called once per frame
	void Update () {

		if(isMoving){
			// Each frame covers a deltaTime fraction of the remaining gap, so at 60 frames per
			// second about 64% is closed before the timer stops it.
			transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime);
			timer += Time.deltaTime;

			if(timer > 1){
				timer = 0;
				isMoving = false;
			}
		}
	}

	public void moveTo(Vector3 target){
		targetPosition = target;
		isMoving = true;
	}

	public void moveToOrigin(){
		targetPosition = origin;
		Debug.Log ("MOVE TO ORIGIN");
		isMoving = true;
	}
}
