/*
 * Settings screen that loads the current values into its bars, the gear sprite and the controller
 * carousel, and writes the player's changes back.
 */
using UnityEngine;

public class UISettings : MonoBehaviour {


	public UISettingsBar sensitivity;

	public UISettingsBar music;

	public UISettingsBar sound;

	public UISprite gear;

	public GameObject controlPanel;

	private bool hasProGear = false;

	/// <summary>
	/// X positions of controlPanel, 300 units apart, one for each controller in the order LEFT,
	/// RIGHT, TILE, WHEEL. The index is controllerCounter.
	/// </summary>
	private float[] controllsPositions = new float[4];

	private int controllerCounter = 0;


	void OnEnable(){
		controllsPositions[0] = -0f;
		controllsPositions[1] = -300;
		controllsPositions[2] = -600f;
		controllsPositions[3] = -900f;

		Debug.Log(SoundManager.getInstance().GetMusicValue());
		sensitivity.setValue(Controllers.getSensitivity());
		music.setValue(SoundManager.getInstance().GetMusicValue());
		sound.setValue(SoundManager.getInstance().GetSoundValue());

		Controllers.controllerTypes activeController = Controllers.getActiveController();
		Debug.Log(activeController);
		// Maps the saved controller to its carousel index. Any other value keeps the previous
		// counter, which starts at 0.
		switch(activeController){
		case Controllers.controllerTypes.LEFT:
			controllerCounter = 0;
			break;
		case Controllers.controllerTypes.RIGHT:
			controllerCounter = 1;
			break;
		case Controllers.controllerTypes.TILE:
			controllerCounter = 2;
			break;
		case Controllers.controllerTypes.WHEEL:
			controllerCounter = 3;
			break;
		}

		hasProGear = Controllers.getGearShift();
		if(hasProGear){
			gear.spriteName = "gearshift_pro";
		}else{
			gear.spriteName = "gearshift_easy";
		}

		

		// Snaps the panel straight to the saved controller's position without animation.
		controlPanel.transform.localPosition = new Vector3(controllsPositions[controllerCounter],0,0);
	}

	void OnDisable(){
		// Removes the SpringPanel and UIPanel components from controlPanel when the screen closes.
		Destroy(controlPanel.GetComponent<SpringPanel>());
		Destroy(controlPanel.GetComponent<UIPanel>());
	}

	private void OnControllsDragFinish(){

	}

	/// <summary>
	/// Flips the sprite and the flag together, then saves the new flag.
	/// </summary>
	public void switchGear(){
		if(hasProGear){
			gear.spriteName = "gearshift_easy";
		}else{
			gear.spriteName = "gearshift_pro";
		}
		hasProGear = !hasProGear;

		Controllers.setGearShift(hasProGear);
	}

	public void closeSettings(){
		GameController.getInstance().closeSettings();
	}

	public void closeOptions(){
		NGUITools.SetActive(gameObject,false);
	}

	/// <summary>
	/// Moves only while the next index is still inside the array. For example, counter 1 becomes 2,
	/// the panel springs to x = -600, and TILE is saved.
	/// </summary>
	public void nextController(){
		if(controllerCounter+1 < controllsPositions.Length){
			controllerCounter++;
			SpringPanel.Begin(controlPanel, new Vector3(controllsPositions[controllerCounter],controlPanel.transform.localPosition.y,0f),10.5f);
			updateController();
		}
	}

	/// <summary>
	/// Same as nextController in reverse, stopping at index 0.
	/// </summary>
	public void prevController(){
		if(controllerCounter-1 >= 0 ){
			controllerCounter--;
			SpringPanel.Begin(controlPanel, new Vector3(controllsPositions[controllerCounter],controlPanel.transform.localPosition.y,0f),10.5f);
			updateController();
		}
	}

	public void resetAchiements(){
		TruckerAchievements.resetAchievements();
	}

	/// <summary>
	/// Saves the controller type that matches the current carousel index.
	/// </summary>
	private void updateController(){
		switch(controllerCounter){
		case 0:
			Controllers.setController(Controllers.controllerTypes.LEFT);
			break;
		case 1:
			Controllers.setController(Controllers.controllerTypes.RIGHT);
			break;
		case 2:
			Controllers.setController(Controllers.controllerTypes.TILE);
			break;
		case 3:
			Controllers.setController(Controllers.controllerTypes.WHEEL);
			break;
		}
	}
}
