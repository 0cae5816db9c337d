using UnityEngine;

public enum JWheelDrive {
	Front,
	Back,
	All
}

// a standard car with wheel colliders
public class JCar : MonoBehaviour {
	public GameObject checkForActive;
	public GameObject container;
	public RollBar frontBar;
	public RollBar backBar;
	public Transform wheelFR;
	public Transform wheelFL;
	public Transform wheelBR;
	public Transform wheelBL;
	public Transform wheelBR2;
	public Transform wheelBL2;
	public Transform shiftCentre;
	public JWheelDrive wheelDrive = JWheelDrive.Front;
	public float suspensionDistance = 0.2f;
	public float springs = 1000;
	public float dampers = 2;
	public float wheelRadius = .1f;
	public float torque = 100;
	public float brakeTorque = 2000f;
	public float wheelWeight = 3;
	public float maxSteerAngle = 30.0f;
	public float shiftDownRPM = 1500.0f;
	public float shiftUpRPM = 2500.0f;
	public float idleRPM = 500.0f;
	public float fwdStiffness = 0.1f;
	public float swyStiffness = 0.1f;
	/// <summary>
	/// Index 0 is reverse (negative ratio) and index 1 is first gear, which is why currentGear
	/// starts at 1 and the automatic logic treats gear 0 as reverse.
	/// </summary>
	public float[] gears = new float[] {-10, 9, 6, 4.5f, 3, 2.5f};	
	public bool automatic = true;
	public float killEngineSoundTimeout = 3f;	
	
	// efficiency at a particular engine RPM
	float[] efficiencyTable = {0.6f, 0.65f, 0.7f, 0.75f, 0.8f, 0.85f, 0.9f, 1.0f, 1f, 0.95f, 0.8f, 0.7f, 0.6f, 0.50f, 0.45f, 0.4f, 0.36f, 0.33f, 0.30f, 0.20f, 0.10f, 0.05f};
	/// <summary>
	/// Each efficiency entry covers 250 RPM, so 1900 RPM gives index 7 (1.0). At the 5500 cap the
	/// index is 22, which is clamped to the last entry, 21.
	/// </summary>
	float efficiencyTableStep = 250f; // corresponds to entries in the table
	
	// internal stuff
	float currentAngle;
	int currentGear = 1;
	bool isIdle = true;
	AudioSource audioSource;
	// wheel stuff, ready for creating colliders and calculating power
	class WheelData {
		public Transform transform; 
		public GameObject go;
		public WheelCollider col;
		public Vector3 startPos;
		public float rotation;
		public float maxSteer;
		public bool  motor;
	}

	/// <summary>
	/// The order is FR, FL, BR, BL, BR2, BL2. The roll bar wiring and the steering setup in Start
	/// depend on these indices.
	/// </summary>
	WheelData[] wheels;
	
	// create a WheelData from a standard 3D wheel
	// will create wheel colliders as needed
	WheelData SetWheelParams(Transform wheel, float maxSteer, bool motor) {
		if(wheel == null) {
			throw new System.Exception("wheel not connected to script!");
		}
		
		WheelData w = new WheelData();

		GameObject go = new GameObject("WheelCollider");
		go.transform.parent = transform;
		go.transform.position = wheel.position;
		
		WheelCollider wc = go.AddComponent(typeof(WheelCollider)) as WheelCollider;
		wc.motorTorque = 0;
			
		w.transform = wheel;
		w.go = go;
		w.col = wc;
		w.startPos = go.transform.localPosition;
		w.maxSteer = maxSteer;
		w.motor = motor;
		
		return w;
	}

	// get some references to parts we need, put all the wheels in our array and set some params
	void Start () {		
		wheels = new WheelData[] {
			SetWheelParams(wheelFR, maxSteerAngle, wheelDrive == JWheelDrive.Front || wheelDrive == JWheelDrive.All),
			SetWheelParams(wheelFL, maxSteerAngle, wheelDrive == JWheelDrive.Front || wheelDrive == JWheelDrive.All),
			SetWheelParams(wheelBR, 0, wheelDrive == JWheelDrive.Back || wheelDrive == JWheelDrive.All),
			SetWheelParams(wheelBL, 0, wheelDrive == JWheelDrive.Back || wheelDrive == JWheelDrive.All),
			SetWheelParams(wheelBR2, 0, wheelDrive == JWheelDrive.Back || wheelDrive == JWheelDrive.All),
			SetWheelParams(wheelBL2, 0, wheelDrive == JWheelDrive.Back || wheelDrive == JWheelDrive.All)
		};
		
		// roll bars have to be connected externally since being over a gameobject boundary
		frontBar.WheelL = wheels[1].col;
		// Indices 0 and 1 are front right and left, 2 and 3 back right and left. The second rear
		// pair gets no roll bar.
		frontBar.WheelR = wheels[0].col;
		backBar.WheelL = wheels[3].col;
		backBar.WheelR = wheels[2].col;
		
		foreach(WheelData w in wheels) {
			WheelCollider wc = w.col;
			wc.suspensionDistance = suspensionDistance;
			// JointSpring and WheelFrictionCurve are structs, so each is copied out, edited and
			// assigned back to take effect.
			JointSpring js = wc.suspensionSpring;
			js.spring = springs;
			js.damper = dampers;
			wc.suspensionSpring = js;
			wc.radius = wheelRadius;
			wc.mass = wheelWeight;
			
			// not quite sure what these all do but this should stop it sliding about
			WheelFrictionCurve wfc;
			wfc = wc.forwardFriction;
			wfc.asymptoteValue = 10000;
			wfc.extremumSlip = 2;
			wfc.asymptoteSlip = 20;
			wfc.stiffness = fwdStiffness;
			wc.forwardFriction = wfc;
			wfc = wc.sidewaysFriction;
			wfc.asymptoteValue = 10000;
			wfc.asymptoteSlip = 2;
			wfc.stiffness = swyStiffness;
			wc.sidewaysFriction = wfc;
		}	
		
		Debug.Log(shiftCentre.position);
		Debug.Log(rigidbody.centerOfMass);
				
		rigidbody.centerOfMass = transform.InverseTransformPoint(shiftCentre.position);
				
		audioSource = GetComponent(typeof(AudioSource)) as AudioSource;
		if (audioSource == null) {
			Debug.Log("No audio source, add one to the car with looping engine noise (but can be turned off");
		}
	}
	
	// cheesy gear shifting using page up and down
	private void Update() {
		if(Input.GetKeyDown("page up")) {
			ShiftUp();
		}
		
		if(Input.GetKeyDown("page down")) {
			ShiftDown();
		}
	}
	
	public void ShiftUp() {
		float t = Time.timeSinceLevelLoad;
		// ShiftUp and ShiftDown share one delay. An upshift blocks all shifting for 1 s, a
		// downshift for only 0.1 s.
		if(t < shiftDelay) {
			return;
		}
		// Stops at the top gear and never wraps.
		if(currentGear < gears.Length-1) {
			currentGear++;
			shiftDelay = t + 1.0f;
		}
	}
	
	public void ShiftDown() {
		float t = Time.timeSinceLevelLoad;
		if (t < shiftDelay) {
			return;
		}
		// Gear 0 (reverse) is the floor.
		if (currentGear > 0) {
			currentGear--;
			shiftDelay = t + 0.1f;
		}
	}
	
	void up(){
		accelNew = 1f;
		
	}
	void left(){
		steerNew = -1f;
		
	}
	void right(){
		steerNew = 1f;
	}
	
	// hack to avoid RigidBody being annoying when 
	// you want to move the object to a new position
	public void moveTo(Vector3 pos) {
		transform.position = pos;
		if(container != null) {
			container.transform.position = pos;
		}
	}
	
	// timekeeping and deltas for simulation stuff
	// all parameters work on the concept of 60hz updates
	float shiftDelay;
	float wantedRPM;
	float motorRPM;
	float killEngine;
	/// <summary>
	/// Any nonzero value here overrides the keyboard axis in FixedUpdate.
	/// </summary>
	public float steerNew, accelNew;
	
	// apply motor and stop forces
	// spin the wheel graphics and add some bounce on the suspension
	void FixedUpdate () {
		float dt = Time.fixedDeltaTime;
		float steer = 0;
		float power = 0;
		bool handbrake = false;
		if(checkForActive==null || checkForActive.active) {
			steer = Input.GetAxis("Horizontal");
			power = Input.GetAxis("Vertical");
			handbrake = Input.GetButton("Jump");
		}

		if (steerNew != 0) {
			steer = steerNew;
		}
		if (accelNew != 0) {
			power = accelNew;
		}
		
		// Switches the game to RUNNING on the first nonzero input. isIdle is never set back here,
		// so this fires once.
		if (power != 0 && isIdle) {
			isIdle = false;
			GameController.getInstance().changeStatus(GameController.status.RUNNING);
		}

		// Only the first matching branch shifts in a step, and the shift delay limits it further.
		// Pressing back in first selects reverse, and pressing forward in reverse selects first.
		if (automatic && currentGear == 1 && power < 0) {
			ShiftDown();
		}
		else if (automatic && currentGear == 0 && power > 0) {
			ShiftUp();
		}
		else if (automatic && motorRPM > shiftUpRPM && power > 0) {
			ShiftUp();
		}
		else if (automatic && motorRPM < shiftDownRPM && currentGear > 1) {
			ShiftDown();
		}
		
		
		// if we're in reverse, flip the power around
		if (automatic && currentGear == 0) {
			power = -power;
		}
		
		// Negative power brakes through the handbrake torque and drops the RPM target to zero
		// before smoothing.
		if (power < 0) {
			handbrake = true;
			power = 0;

			wantedRPM = 0;
		}
		
		// Moves 10% toward the target each step. From 0 at full throttle: 550, then 1045,
		// approaching 5500.
		wantedRPM = (5500.0f * power) * 0.1f + wantedRPM * 0.9f;
		
		float rpm = 0;
		int motorizedWheels = 0;
		bool floored = false;

		// get the wheel and update values
		// the rpm is used to spin up and down the engine sound
		foreach(var w in wheels) {
			WheelHit hit;
			WheelCollider wc = w.col;
			
			if(w.motor) {
				rpm += wc.rpm;
				motorizedWheels++;
			}

			// wc.rpm is revolutions per minute, so degrees per step = rpm * 360 / 60 * dt. For
			// example, 60 rpm at dt 0.02 gives 7.2 degrees. Repeat keeps the angle in [0, 360).
			w.rotation = Mathf.Repeat(w.rotation + dt * wc.rpm * 360 / 60, 360);
			
			w.transform.localRotation = Quaternion.Euler(w.rotation, wc.steerAngle, 0);
			
			Vector3 pos = w.transform.localPosition;
			
			if (wc.GetGroundHit(out hit)) {
				
				// doesn't really work in the way you think it would
				// i think it's suppose to stop you bashing about
		 		pos.y -= Vector3.Dot(w.transform.position - hit.point, transform.up) - wc.radius;

				floored = floored || w.motor;
				
			}
			else
				
				// wheel turned in air
				
				pos.y = w.startPos.y - suspensionDistance;

			w.transform.localPosition = pos;
		}
	
		// average the wheel rpm and then add a few seconds of delay so the engine sound doesn't jump about
		if(motorizedWheels > 1) {
			rpm = rpm / motorizedWheels;
		}
		
		// Moves 5% toward the wheel rpm times the gear ratio. Abs keeps it positive in reverse.
		// Wheel rpm 200 in gear 2 (ratio 6) targets 1200.
		motorRPM = 0.95f * motorRPM + 0.05f * Mathf.Abs(rpm * gears[currentGear]);
		if(motorRPM > 5500.0f) {
			motorRPM = 5500.0f;
		}
		
		int index = (int) (motorRPM / efficiencyTableStep);
		if(index >= efficiencyTable.Length) {
			index = efficiencyTable.Length - 1;
		}
		if(index < 0) {
			index = 0;
		}

		// power is equal to torque created by the engine * gear amount * current power usage via the pedal
		// motor drives the wheels 
		float newTorque = torque * gears[currentGear] * efficiencyTable[index];
		
		foreach(var w in wheels) {
			WheelCollider wc = w.col;
			
			if(w.motor) {
				// Cuts torque once a driven wheel spins faster than wantedRPM. Otherwise the
				// torque moves 10% toward newTorque each step.
				if (Mathf.Abs(wc.rpm) > Mathf.Abs(wantedRPM)) {
					wc.motorTorque = 0;
				} else {
					float curTorque = wc.motorTorque;
					wc.motorTorque = curTorque * 0.9f + newTorque * 0.1f;
				}
				
				// Brakes only the driven wheels.
				wc.brakeTorque = handbrake ? brakeTorque : 0;
			}
						
			if(w.maxSteer!= 0) {
				// set the steering angle, much better way to go about it!
				wc.steerAngle = Mathf.Lerp(currentAngle, steer * w.maxSteer, Time.deltaTime);
				currentAngle = wc.steerAngle;
			}
		}
		
		if(audioSource != null) {
			// idle is at 500 by default
			float pitch = Mathf.Clamp(1.0f + (motorRPM - idleRPM) / (shiftUpRPM-idleRPM) * 2.5f, 1.0f, 10.0f);

			audioSource.pitch = pitch;
			if(motorRPM > 100) {
				if(audioSource.isPlaying == false) {
					audioSource.Play();
				}

				// Keeps the sound playing for killEngineSoundTimeout seconds after motorRPM falls
				// to 100 or below.
				killEngine = Time.time + killEngineSoundTimeout;
			} else {
				if(audioSource.isPlaying == true) {
					if(Time.time > killEngine) {
						audioSource.Stop();
					}
				}
			}
		}
	}

    public void OnGUI() {
		if(checkForActive == null || checkForActive.active) {
			string info;
			
			// Converts m/s to km/h.
			float KMH = rigidbody.velocity.magnitude * 3.6f;
			
			info = "Speed " + KMH.ToString("f0") + "Km/H, " + motorRPM.ToString("f0") + "RPM, gear " + currentGear;
	        
			GUILayout.BeginArea(new Rect(Screen.width - 250 - 32, 32, 250, 40), GUI.skin.window);
			GUILayout.Label(info);
	        GUILayout.EndArea();
		}
    }
}
