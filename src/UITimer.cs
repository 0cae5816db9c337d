/*
 * A countdown slider that lasts twice the level's TimeNeed, drops the speed badge halfway and
 * reports a loss when time runs out.
 */
using UnityEngine;

public class UITimer : MonoBehaviour {

	public UISprite badge;

	private float currentTime = 0;

	private float maxVal;

	private bool hasBadge = true;

	private bool isPaused = true;

	private float timeVal;

	private UISlider slider;


	public void initTimer(){
		slider = gameObject.GetComponent<UISlider>();

		Debug.Log("INIT TIMER: "+Levels.getLevel().TimeNeed);

		timeVal = Levels.getLevel().TimeNeed;
		 // currentTime is a fraction of maxVal. With TimeNeed 60, maxVal is 120, so the badge goes
		 // after 60 seconds and the loss comes after 120.
		 maxVal = timeVal*2f;
		slider.sliderValue = 1;
		slider.numberOfSteps = 0;
		currentTime = 0;
		hasBadge = true;
		isPaused = true;
		badge.spriteName = "badge_speed_active";
	}

	public void startTimer(){
		isPaused = false;
	}

	public void pauseTimer(){
		isPaused = true;
	}

	public void addTime(int time){
		// Adding time uses up the countdown. Clamping to 1 leaves the loss for the next unpaused
		// Update that moves currentTime past 1.
		currentTime += time/maxVal;
		if(currentTime > 1){
			currentTime = 1;
		}
	}

	public void Update(){
		if(!isPaused){
			currentTime += Time.deltaTime/maxVal;
			slider.sliderValue = Mathf.Lerp(1,0,currentTime);

			if(currentTime >= 0.5f && hasBadge){
				hasBadge = false;
				badge.spriteName = "badge_speed_inactive";
			}
			
			if(currentTime > 1){
				isPaused = true;
				GameController.getInstance().changeStatus(GameController.status.LOST);
			}
		}
	}
}
