using UnityEngine;

/// <summary>
/// The player's control settings, kept in PlayerPrefs so the menu's choice holds in the game and
/// on the next start.
/// </summary>
public class Controllers : MonoBehaviour {

	public enum controllerTypes {
		LEFT = 0,
		RIGHT = 1,
		TILE = 2,
		WHEEL = 3
	}

	public static controllerTypes activeController = (controllerTypes)PlayerPrefs.GetInt("controller", 0);

	public static controllerTypes getActiveController(){
		return activeController;
	}

	public static void setController(controllerTypes type){
		activeController = type;
		PlayerPrefs.SetInt("controller", (int)type);
	}

	public static float getSensitivity(){
		return PlayerPrefs.GetFloat("sensitivity", 0.5f);
	}

	public static void setSensitivity(float val){
		PlayerPrefs.SetFloat("sensitivity", val);
	}

	public static bool getGearShift(){
		return PlayerPrefs.GetInt("gear_shift", 0) == 1;
	}

	public static void setGearShift(bool pro){
		PlayerPrefs.SetInt("gear_shift", pro ? 1 : 0);
	}

	/// <summary>
	/// The gyro's attitude is right-handed; the engine's frame is left-handed.
	/// </summary>
	public static Quaternion ConvertRotation(Quaternion q){
		return new Quaternion(q.x, q.y, -q.z, -q.w);
	}

	/// <summary>
	/// In landscape the device's up axis runs along the screen's long side, so its height is the
	/// tilt that steers and no turn is needed; the z of the converted frame is the height.
	/// </summary>
	public static Quaternion GetRotFix(){
		return Quaternion.identity;
	}
}
