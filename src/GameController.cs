using UnityEngine;

/// <summary>
/// Runs one attempt at a level: the first pedal starts it, penalties cost time on the timer, and
/// when the time runs out the lost popup offers a restart.
/// </summary>
public class GameController : MonoBehaviour {

	public enum status {
		RUNNING,
		LOST
	}

	public GameObject truck;
	public bool gameStarted = false;

	public UITimer timer;
	public GameObject lostPopup;
	public GameObject settingsPanel;

	private static GameController _instance = null;

	/// <summary>
	/// Found by the GameObject name "GameController".
	/// </summary>
	public static GameController getInstance(){
		if(_instance == null){
			_instance = GameObject.Find("GameController").GetComponent<GameController>();
		}
		return _instance;
	}

	void Start () {
		timer.initTimer();
	}

	public void changeStatus(status newStatus){
		Debug.Log("STATUS: " + newStatus);
		switch(newStatus){
		case status.RUNNING:
			gameStarted = true;
			truck.GetComponent<Truck>().activate();
			timer.startTimer();
			break;
		case status.LOST:
			timer.pauseTimer();
			NGUITools.SetActive(lostPopup, true);
			break;
		}
	}

	/// <summary>
	/// A penalty is paid in time: the points are added to the timer.
	/// </summary>
	public void setFailTime(int points){
		timer.addTime(points);
	}

	/// <summary>
	/// Puts the level back as it was at the start; the next pedal starts it again.
	/// </summary>
	public void restartGame(){
		Levels.getInstance().restart();
		timer.initTimer();
		UIObstacle.getInstance().hideUI();
		NGUITools.SetActive(lostPopup, false);
		gameStarted = false;
	}

	public void closeSettings(){
		NGUITools.SetActive(settingsPanel, false);
		Time.timeScale = 1;
	}
}
