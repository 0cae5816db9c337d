/*
 * Drives the main menu: panels slide in and out by tweening, the chosen truck decides which
 * difficulty buttons show, and the help, info and options popups open one at a time. Show slides
 * the current panel left and goBack slides it right. Each brings the target panel to the centre
 * and remembers the outgoing one, so onShowFinish can switch off the level list when the levels
 * panel leaves. The help popup pages through five screens by arrows or by dragging. nextHelp,
 * prevHelp and the centering callback onFinish keep currentHelpScreen in step. Other scripts reach
 * it through getInstance.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuController : MonoBehaviour {

	/// <summary>
	/// Being static, it outlives this object, so Google Play authentication starts only on the
	/// first menu Start, not on each return to the menu.
	/// </summary>
	private static bool sAutoAuthenticate = true;
	public GameObject[] panels;

	public GameObject helpLeftArrow      = null;
	public GameObject helpRightArrow     = null;

	public GameObject buyPanel = null;
	public GameObject paymentInfoPanel = null;
	public GameObject infoPopup       = null;
	public GameObject helpPopup       = null;

	public GameObject optionsPopup    = null;

	public GameObject levelsWrapper   = null;
	private GameObject levelTemplate  = null;

	public GameObject currentPanel    = null;
	public GameObject prevPanel       = null;

	public GameObject  helpPanel      = null;

	public GameObject truck1Normal;
	public GameObject truck1Kids;
	public GameObject truck2Normal;
	public GameObject truck2Kids;

	public AudioClip music;

	private static MenuController _instance = null;
	/// <summary>
	/// Shared by the help, info and options popups, so only one of them opens at a time; each close
	/// method clears it without checking which popup is open.
	/// </summary>
	private bool isPopupOpen = false;
	/// <summary>
	/// Horizontal offsets of the help panel for screens 1 to 5, set in Awake 700 units apart;
	/// screen n sits at index n - 1.
	/// </summary>
	private float[] helpPositions = new float[5];
	public UICenterOnChild centerComp = null;
	/// <summary>
	/// One-based index of the help screen shown, from 1 to helpPositions.Length.
	/// </summary>
	private int currentHelpScreen = 1;

	public static MenuController getInstance(){
		// Finds the object named MenuController on first use. Unity's overloaded equality makes a
		// destroyed instance compare equal to null, so a reloaded scene triggers a fresh lookup.
		if(_instance == null){
			_instance = GameObject.Find("MenuController").GetComponent<MenuController>();
		}

		return _instance;
	}



	// Use this for initialization
	void Awake () {

		PlayerPrefs.SetInt("access", 1);

		// Lets swipes on the help screens update the page index and arrows through onFinish.
		centerComp.onFinished += onFinish;

		TruckerAchievements.init();

		PaymentSystem.SetInfoPopup (paymentInfoPanel);

		// Restores normal game speed whatever time scale an earlier scene left behind.
		Time.timeScale = 1;
		
		GameObject screenController = GameObject.Find ("ScreenController");
		
		// A ScreenController is created only when no object of that name exists, and only that new
		// one receives the menu music.
		if (screenController == null) {
			screenController = new GameObject("ScreenController");
			ScreenController component = screenController.AddComponent<ScreenController> ();
			
			component.menuMusic = music;
			
		}
		
		Show("TruckPanel");		
		
		helpPositions[0] = 0.0f;
		helpPositions[1] = -700.0f;
		helpPositions[2] = -1400.0f;
		helpPositions[3] = -2100.0f;
		helpPositions[4] = -2800.0f;


	}

	void Start () {
		FacebookManager.Init();


		if (sAutoAuthenticate) { 
			GooglePlayManager.Instance.Authenticate();
			sAutoAuthenticate = false;
		}

	}


	// Update is called once per frame
	void Update () {
	    
	}


	public void goBack(){
		string from = string.Empty;

		// Only the difficulty and levels panels have a back target: difficulty returns to trucks,
		// levels returns to difficulty.
		switch(currentPanel.name){
			case "DifficultyPanel":
				from = "TruckPanel";

				break;
			case "LevelsPanel":
				from = "DifficultyPanel";
				break;
		}

		if (currentPanel != null) { 
			
			// Going back slides the current panel out to the right, the opposite side from Show.
			TweenPosition.Begin(currentPanel, 0.3f, new Vector3(1200f, 0f, -1f));

			prevPanel = currentPanel;

		}	


		foreach(GameObject panel in panels){
			if(panel.name == from){
				NGUITools.SetActive(panel, true);
				
				TweenPosition t = TweenPosition.Begin(panel, 0.3f, new Vector3(0f, 0f, -1f));
				List<EventDelegate> finished = new List<EventDelegate>();
				// onShowFinish runs when the incoming panel reaches the centre.
				EventDelegate.Add(finished, onShowFinish);
				t.onFinished = finished;

				currentPanel = panel;
			}
		}

	}

	public void Show(string panelName){
		if (currentPanel != null) { 
			
			// The outgoing panel moves to x = -1200 and stays active; the incoming one tweens to
			// the centre from wherever it was left.
			TweenPosition.Begin(currentPanel, 0.3f, new Vector3(-1200f, 0f, -1f));

			prevPanel = currentPanel;

		}

		foreach(GameObject panel in panels){
			if(panel.name == panelName){
				NGUITools.SetActive(panel, true);
				
				TweenPosition t = TweenPosition.Begin(panel, 0.3f, new Vector3(0f, 0f, -1f));
				List<EventDelegate> finished = new List<EventDelegate>();
				EventDelegate.Add(finished, onShowFinish);
				t.onFinished = finished;

				currentPanel = panel;

				// The levels panel needs its level wrapper switched on, and the difficulty panel
				// shows only the two buttons of the truck chosen in Levels.
				switch(panelName){
					case "LevelsPanel":
						NGUITools.SetActive(levelsWrapper, true);
						break;
					case "DifficultyPanel":

						if(Levels.getTruck() == Levels.TruckTypes.TRUCK_1){
							NGUITools.SetActive(truck1Normal, true);
							NGUITools.SetActive(truck1Kids, true);
							NGUITools.SetActive(truck2Normal, false);
							NGUITools.SetActive(truck2Kids, false);
						}else{
							NGUITools.SetActive(truck1Normal, false);
							NGUITools.SetActive(truck1Kids, false);
							NGUITools.SetActive(truck2Normal, true);
							NGUITools.SetActive(truck2Kids, true);
						}

						print (Levels.getTruck());

						break;
				}
			}
		}
	}

	public void onShowFinish(){
		if(prevPanel != null){
			print (prevPanel);
			// The level wrapper is hidden only after a tween finishes with the levels panel as the
			// outgoing one, so it stays visible while sliding away.
			if(prevPanel.name == "LevelsPanel"){
				NGUITools.SetActive(levelsWrapper, false);
			}

		}
	}

	public void showAchievements(){

	}

	public void showScore(){
		Debug.Log("showScore");
		GooglePlayManager.Instance.ShowLeaderboardUI();
	}

	public void showRate(){
		Debug.Log("showRate");
		Rate.getInstance().ratePopup.Show();
	}

	public void restoreInapps(){
	}

	public void showHelp(){
		if(!isPopupOpen){
			NGUITools.SetActive(helpPopup, true);

			isPopupOpen = true;

			NGUITools.SetActive(helpLeftArrow, true);
			NGUITools.SetActive(helpRightArrow, true);

			// Arrows follow the remembered screen, so reopening help keeps its page: screen 1
			// hides the left arrow, the last screen hides the right one.
			if(currentHelpScreen == 1){
				NGUITools.SetActive(helpLeftArrow, false);
			}

			if(currentHelpScreen == helpPositions.Length){
				NGUITools.SetActive(helpRightArrow, false);
			}
		}
	}

	public void closeHelp(){
		NGUITools.SetActive(helpPopup, false);

		isPopupOpen = false;
	}

	public void openInfo(){
		if(!isPopupOpen){
			NGUITools.SetActive(infoPopup, true);
			isPopupOpen = true;
		}
	}

	public void closeInfo(){
		NGUITools.SetActive(infoPopup, false);
		isPopupOpen = false;

	}

	public void openOptions(){
		if(!isPopupOpen){
			NGUITools.SetActive(optionsPopup, true);
			isPopupOpen = true;
		}
	}
	public void closeOptions(){
		NGUITools.SetActive(optionsPopup, false);
		isPopupOpen = false;
	}

	private int helpCounter = 0;
	public void nextHelp(){
		// Example: from screen 2 the index becomes 3 and the panel springs to helpPositions[2],
		// which is -1400.
		if(currentHelpScreen < helpPositions.Length){
			currentHelpScreen ++;

			Debug.Log(currentHelpScreen);

			if(currentHelpScreen == helpPositions.Length){
				NGUITools.SetActive(helpRightArrow, false);
			}else{
				NGUITools.SetActive(helpRightArrow, true);
			}


			NGUITools.SetActive(helpLeftArrow, true);

			helpCounter ++;
			// Only x changes; the panel keeps its current y and springs there at strength 6.
			SpringPanel.Begin(helpPanel, new Vector3(helpPositions[currentHelpScreen-1], helpPanel.transform.localPosition.y, 0f), 6.0f);
		}
	}

	public void prevHelp(){
		// Stops at screen 1, as nextHelp stops at the last screen.
		if(currentHelpScreen > 1){
			currentHelpScreen --;

			if(currentHelpScreen == 1){
				NGUITools.SetActive(helpLeftArrow, false);
			}else{
				NGUITools.SetActive(helpLeftArrow, true);
			}
			
			NGUITools.SetActive(helpRightArrow, true);

			SpringPanel.Begin(helpPanel, new Vector3(helpPositions[currentHelpScreen-1], helpPanel.transform.localPosition.y, 0f), 6.0f);
		}

	}

	public void onFinish()
	{
		NGUITools.SetActive(helpLeftArrow, true);
		NGUITools.SetActive(helpRightArrow, true);

		// Called when UICenterOnChild finishes centering, so a drag that lands on a screen sets
		// currentHelpScreen and the arrows from the centred child's name. Any name other than
		// Screen_1 to Screen_5 leaves both arrows on and the index unchanged.
		switch(centerComp.centeredObject.name){
		case "Screen_1":
			NGUITools.SetActive(helpLeftArrow, false);
			currentHelpScreen = 1;
			break;
		case "Screen_2":
			currentHelpScreen = 2;
			break;
		case "Screen_3":
			currentHelpScreen = 3;
			break;
		case "Screen_4":
			currentHelpScreen = 4;
			break;
		case "Screen_5":
			currentHelpScreen = 5;
			NGUITools.SetActive(helpRightArrow, false);
			break;
		}
	}

	public void hideBuyPopup(){
		NGUITools.SetActive(buyPanel, false);
	}
}
