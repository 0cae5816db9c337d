/*
 * Turns touch drags on an on-screen steering wheel into steering input for the truck. While
 * pressed, Update adds the change in the finger's angle around the wheel centre to wheelAngle,
 * clamped to plus or minus maximumAngle. Once released, wheelAngle returns to zero at
 * wheelFreeSpeed degrees per second. Every frame the wheel is rotated to wheelAngle and the truck
 * gets -wheelAngle / maximumAngle, from -1 to 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class SteeringWheelKZ : MonoBehaviour {

	Camera cam;
	Vector3 pos;

	
	public MobileCarController truck;

	private bool isDrag = false;
	
	private float lastAngle  = 0;
	private float sumAngle   = 0;
	
	private float rightAngle = 0;
	private int wheelDir     = 0;
	
	public float wheelAngle     = 0;
	public float wheelTempAngle = 0;

	public float maxTurnAngle   = 20f;
	public float maximumAngle   = 700;
	public float wheelFreeSpeed = 200f;
	
	public bool firstClick = true;	

	// Use this for initialization
	void Start () {
		
		cam = GameObject.Find("Camera").GetComponent<Camera>();
		

		pos = cam.WorldToScreenPoint(gameObject.transform.position);
		
		truck = GameController.getInstance().truck.GetComponent<MobileCarController>();
	}


	
	void OnPress(bool isDown){
		isDrag = isDown;		
		
		// A new press makes the first dragged frame take its own start angle, so the wheel does
		// not jump to where the finger landed.
		firstClick = isDrag;
		
		Debug.Log("ONPRESS : " + isDown);
		
	}
	
	// Update is called once per frame
	
	void Update () {
		
		Vector3 findMyPostion;
		
		if (isDrag) {

			findMyPostion = Vector3.zero;
			
			// The touch whose current UI object has this object's name supplies the screen
			// position to raycast.
			foreach(KeyValuePair<int, UICamera.MouseOrTouch> mt in UICamera.mTouches){
				if(mt.Value.current != null){

					Transform obj = mt.Value.current.transform;


					if(obj.name == gameObject.name){

						findMyPostion = new Vector3(mt.Value.pos.x, mt.Value.pos.y, 0);

					}
				}
			}


			
			RaycastHit hit;
			
			
			if(UICamera.Raycast(findMyPostion, out hit)){

				Vector3 dirLook = (transform.position - hit.point).normalized;
				
				if(firstClick){
					firstClick = false;
					wheelTempAngle = Vector3.Angle(new Vector3(0, -1, 0), dirLook);
				}
				
				// Vector3.Angle is unsigned, 0 to 180, so the side of the centre the hit lies on
				// decides whether the change turns the wheel one way or the other.
				float newAngle = Vector3.Angle(new Vector3(0, -1, 0), dirLook);
				
				// Touches within 0.2 units of the centre change nothing, yet the stored angle
				// below is still updated.
				if(Vector2.Distance(hit.point, transform.position) > 0.2){
					
					if((transform.position - hit.point).x < 0){
						
						wheelAngle -= newAngle - wheelTempAngle;
						
						
					}else{

						wheelAngle += (newAngle - wheelTempAngle);	
						
					}		
					
				}
				
				if(wheelAngle > maximumAngle) {
					wheelAngle = maximumAngle;
				}else if(wheelAngle < -maximumAngle) {
					wheelAngle = -maximumAngle;
				}				
				
				wheelTempAngle = newAngle;
				
				transform.rotation = Quaternion.Euler(0, 0, wheelAngle);
				
				
			}
		} else {
			
			truck.unsetSteerRight();
			truck.unsetSteerLeft();
			
			if (!Mathf.Approximately(0, wheelAngle)) {
				
				float wheelFreeTurnSpeed = wheelFreeSpeed * Time.deltaTime;
				
				// Example: at 200 degrees per second and a 0.02 s frame the step is 4; a
				// wheelAngle of 3 snaps to 0 instead of overshooting to -1.
				if (Mathf.Abs(wheelFreeTurnSpeed) > Mathf.Abs(wheelAngle)) {
					
					wheelAngle = 0;
					
				} else if (wheelAngle > 0) {
					
					wheelAngle -= wheelFreeTurnSpeed;
					
				} else {
					
					wheelAngle += wheelFreeTurnSpeed;
					
				}
				
				transform.rotation = Quaternion.Euler(0, 0, wheelAngle);	
			}
		}

		// Example: wheelAngle 350 with maximumAngle 700 sends -0.5.
		truck.setSteerLeft(-wheelAngle/maximumAngle);
	}			
}
