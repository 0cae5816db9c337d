// Stand-in for the vehicle asset's CarController and Drivetrain: each physics frame the controller
// reads its input through GetInput and applies it. No engine or tyre model; the values are kept
// where the host can read them.
using UnityEngine;

public class Drivetrain : MonoBehaviour {
	/// <summary>0 is reverse, 1 neutral, 2 and up the forward gears.</summary>
	public int gear = 2;
	public bool engineRunning;

	public void StartEngine() { engineRunning = true; }
}

public abstract class CarController : MonoBehaviour {
	protected Drivetrain drivetrain;
	public float throttle, brake, steering;

	protected void Awake() { drivetrain = GetComponent<Drivetrain>(); }

	protected void FixedUpdate() {
		GetInput(out throttle, out brake, out steering, out float handbrake, out float clutch, out bool startEngine, out int targetGear);
		if (startEngine) drivetrain.StartEngine();
		drivetrain.gear = targetGear;
	}

	protected abstract void GetInput(out float throttleInput, out float brakeInput, out float steerInput,
		out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear);
}
