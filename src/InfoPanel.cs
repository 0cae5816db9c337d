/*
 * Animates four stat bars by growing each bar's x scale from 0 to a target value over about one
 * second while isAnimating is true. The set methods only store the targets, so call them before
 * setting isAnimating.
 */
using UnityEngine;

public class InfoPanel : MonoBehaviour {

	public GameObject acceleration;
	public GameObject speed;
	public GameObject weight;
	public GameObject handling;
	private float accFloat, speedFloat, weightFloat, handlingFloat;
	public bool isAnimating = false;
	private float animationTime = 0;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (isAnimating) {
			// animationTime passes 1 after about a second of frames. Mathf.Lerp clamps its t, so
			// the overshooting frame lands exactly on the target; for example, accFloat 0.8 at
			// time 0.5 gives a scale of 0.4.
			if (animationTime < 1) {
				animationTime += Time.deltaTime;
				acceleration.transform.localScale = new Vector3(Mathf.Lerp(0, accFloat, animationTime), 1, 1);
				speed.transform.localScale = new Vector3(Mathf.Lerp(0, speedFloat, animationTime), 1, 1);
				weight.transform.localScale = new Vector3(Mathf.Lerp(0, weightFloat, animationTime), 1, 1);
				handling.transform.localScale = new Vector3(Mathf.Lerp(0, handlingFloat, animationTime), 1, 1);
			} else {
				isAnimating = false;
				// Resetting to zero lets the next isAnimating = true replay the bars from empty.
				animationTime = 0;
			}
		}
	}

	public void setAcceleration(float val) {
		accFloat = val;
	}
	public void setSpeed(float val) {
		speedFloat = val;
	}
	public void setWeight(float val) {
		weightFloat = val;
	}
	public void setHandling(float val) {
		handlingFloat = val;
	}
}
