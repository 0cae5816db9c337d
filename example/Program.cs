/*
 * Each scene builder creates its objects through make and child and keeps the ones Main later
 * drives in the static fields, so those fields stay null until Host runs the builder for that
 * scene. Main registers the four builders by scene name and loads premenu. It then alternates
 * Host.Step or Host.Run with messages sent to the stored objects, printing labels, panel names and
 * timer values after each move. The order in Main matters: menu fields are read only after the
 * menu scene has been stepped in, and game fields only after the game scene has.
 */
using System;
using UnityEngine;

/// <summary>
/// The host's part: registers the game's four scenes, built in code from the scripts with the
/// objects this session touches, loads the first one and plays as a player would, printing what
/// the game shows. The engine's own log goes to standard error.
/// </summary>
public static class Program {
	/// <summary>
	/// Filled by buildMenu and buildGame when Host builds their scenes; read by Main and the print
	/// helpers afterwards.
	/// </summary>
	static MenuController menu;
	static GameObject truckButton, normalButton, truck2Normal, buyPopup;
	/// <summary>
	/// Index i holds the button for level i + 1, matching the 36 passes of the loop in buildMenu.
	/// </summary>
	static LevelSelection[] levelButtons = new LevelSelection[36];
	static GameController game;
	static GameObject obstacle, lostPopup;

	/// <summary>
	/// Adds T to a new named object; with no parent the object is a root.
	/// </summary>
	static T make<T>(string name, GameObject parent = null) where T : Component {
		return child(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// The parent is set before SetActive, and the parent setter keeps the world position, so a
	/// position set later (as for TruckPosition) is a world position. Passing active false creates
	/// the object hidden.
	/// </summary>
	static GameObject child(string name, GameObject parent = null, bool active = true) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static void buildMenu() {
		menu = make<MenuController>("MenuController");
		menu.music = new AudioClip("menu_music");
		menu.centerComp = make<UICenterOnChild>("HelpScreens");
		// Only TruckPanel starts active; the difficulty and levels panels start hidden, and
		// menu.panels lists all three in that order.
		GameObject truckPanel = child("TruckPanel"), difficultyPanel = child("DifficultyPanel", null, false);
		GameObject levelsPanel = child("LevelsPanel", null, false);
		menu.panels = new[] { truckPanel, difficultyPanel, levelsPanel };

		TruckSelection truck = make<TruckSelection>("Truck1Career", truckPanel);
		truck.truck = Levels.TruckTypes.TRUCK_1;
		truckButton = truck.gameObject;
		menu.truck1Normal = make<DifficultySelection>("Truck1Normal", difficultyPanel).gameObject;
		menu.truck1Kids = make<DifficultySelection>("Truck1Kids", difficultyPanel).gameObject;
		menu.truck2Normal = make<DifficultySelection>("Truck2Normal", difficultyPanel).gameObject;
		menu.truck2Kids = make<DifficultySelection>("Truck2Kids", difficultyPanel).gameObject;
		normalButton = menu.truck1Normal;
		truck2Normal = menu.truck2Normal;

		menu.levelsWrapper = child("LevelsWrapper", levelsPanel, false);
		menu.levelsWrapper.AddComponent<UILevels>();
		// Level numbers are 1-based: pass i = 0 makes Level_1 with levelNumber 1, stored at
		// levelButtons[0].
		for (int i = 0; i < 36; i++) {
			LevelSelection button = make<LevelSelection>("Level_" + (i + 1), menu.levelsWrapper);
			button.levelNumber = i + 1;
			button.label = make<UILabel>("Label", button.gameObject);
			button.background = make<UISprite>("Background", button.gameObject);
			button.lockSprite = child("Lock", button.gameObject);
			button.badges = child("Badges", button.gameObject);
			button.speedBadge = make<UISprite>("Speed", button.badges);
			button.parkingBadge = make<UISprite>("Parking", button.badges);
			button.cleanBadge = make<UISprite>("Clean", button.badges);
			button.proBadge = child("Pro", button.gameObject);
			levelButtons[i] = button;
		}

		BuyInfoPopup popup = make<BuyInfoPopup>("BuyInfoPopup");
		popup.label = make<UILabel>("Label", popup.gameObject);
		// The popup is hidden once its label exists; the same object goes to menu.paymentInfoPanel
		// and to buyPopup for the prints.
		popup.gameObject.SetActive(false);
		menu.paymentInfoPanel = buyPopup = popup.gameObject;
	}

	static void buildGame() {
		game = make<GameController>("GameController");
		game.timer = make<UITimer>("Timer");
		game.timer.gameObject.AddComponent<UISlider>();
		game.timer.badge = make<UISprite>("SpeedBadge", game.timer.gameObject);
		// The chained assignment gives GameController and Main the same hidden popup; the loop in
		// Main waits for it to become active.
		lostPopup = game.lostPopup = child("LostPopup", null, false);
		lostPopup.AddComponent<UIConfirmPopup>();

		Truck truck = make<Truck>("Truck");
		truck.gameObject.AddComponent<Rigidbody>();
		truck.gameObject.AddComponent<Drivetrain>();
		truck.gameObject.AddComponent<MobileCarController>();
		// The trailer is its own root object, not a child of the truck; its Sign starts hidden.
		truck.trailer = make<Trailer>("Trailer").gameObject;
		truck.trailer.AddComponent<Rigidbody>();
		truck.trailer.GetComponent<Trailer>().leg = child("Leg", truck.trailer);
		truck.trailer.GetComponent<Trailer>().sign = child("Sign", truck.trailer, false);
		game.truck = truck.gameObject;

		Levels levels = make<Levels>("Levels");
		levels.levels = new GameObject[2];
		// Two levels, each with a TruckPosition at x = 10 * i: (0, 0, 50) for level 1 and (10, 0,
		// 50) for level 2.
		for (int i = 0; i < 2; i++) {
			levels.levels[i] = child("Level_" + (i + 1), levels.gameObject);
			child("TruckPosition", levels.levels[i]).transform.position = new Vector3(10 * i, 0, 50);
		}

		UIObstacle obstacleUI = make<UIObstacle>("ObstacleUI");
		obstacleUI.minus5 = make<Animation>("Minus5", obstacleUI.gameObject);
		obstacleUI.minus10 = make<Animation>("Minus10", obstacleUI.gameObject);
		obstacleUI.minus5.gameObject.SetActive(false);
		obstacleUI.minus10.gameObject.SetActive(false);

		// The cone sits at z 60, 10 units ahead of level 1's TruckPosition, and carries the
		// Obstacle tag, a BoxCollider and a Rigidbody.
		obstacle = child("Cone");
		obstacle.tag = "Obstacle";
		obstacle.transform.position = new Vector3(0, 0, 60);
		obstacle.AddComponent<BoxCollider>();
		obstacle.AddComponent<Rigidbody>();
		obstacle.AddComponent<Obstacle>();
	}

	/// <summary>
	/// Takes a 1-based level, so open(2) reads levelButtons[1]; the result joins the label text
	/// with locked or open from the lock's active flag.
	/// </summary>
	static string open(int level) {
		return "level " + levelButtons[level - 1].label.text + (levelButtons[level - 1].lockSprite.active ? " locked" : " open");
	}

	/// <summary>
	/// The slider value is printed with two decimals, for example 0.756 as 0.76.
	/// </summary>
	static string timer() {
		return "timer " + game.timer.GetComponent<UISlider>().sliderValue.ToString("0.00") + ", badge " + game.timer.badge.spriteName;
	}

	public static void Main() {
		// Each builder runs when its scene name is loaded; the lambdas drop the component that
		// make returns.
		Host.Register("premenu", () => make<preMenu>("preMenu"));
		Host.Register("menu", buildMenu);
		Host.Register("pregame", () => make<preGame>("preGame"));
		Host.Register("game", buildGame);

		Host.Load("premenu");
		Host.Step();
		Console.WriteLine("Start: premenu -> " + Application.loadedLevelName);
		Host.Step();
		Console.WriteLine("Menu: " + menu.currentPanel.name + ", music playing: " + GameObject.Find("ScreenController").GetComponent<AudioSource>().isPlaying);

		truckButton.SendMessage("OnClick");
		Console.WriteLine("Truck 1, career -> " + menu.currentPanel.name + ", truck 1 buttons shown: " + normalButton.active + ", truck 2 buttons shown: " + truck2Normal.active);

		normalButton.SendMessage("OnClick");
		Console.WriteLine("Difficulty normal -> " + menu.currentPanel.name + ": " + open(1) + ", " + open(2));

		// levelButtons[1] is level 2. BillingStore.Purchase answers through Host.Later, so a
		// purchase this click starts is answered only at the next Host.Step; nothing here calls
		// SetPaysForTest, so the answer is unpaid and PaymentSystem sets buy_error.
		levelButtons[1].gameObject.SendMessage("OnClick");
		Console.WriteLine("Level 02 clicked -> purchase: " + buyPopup.GetComponent<BuyInfoPopup>().label.text);
		Host.Step();
		Console.WriteLine("  the store answers -> " + buyPopup.GetComponent<BuyInfoPopup>().label.text + ", " + open(2));
		Host.Run(2.1f);
		Console.WriteLine("  popup shown after 2 s: " + buyPopup.active);

		levelButtons[0].gameObject.SendMessage("OnClick");
		Host.Step();
		Console.WriteLine("Level 01 clicked -> " + Application.loadedLevelName);
		// 0.5 s plus 0.6 s gives the 1.1 s that the second print names.
		Host.Run(0.5f);
		Console.WriteLine("  after 0.5 s -> " + Application.loadedLevelName);
		Host.Run(0.6f);
		Console.WriteLine("  after 1.1 s -> " + Application.loadedLevelName);

		Host.Step();
		Console.WriteLine("Game: level " + Levels.currentLevel + ", time need " + Levels.getLevel().TimeNeed + " s, truck at " + game.truck.transform.position + ", started: " + game.gameStarted);
		// gameStarted turns true only through GameController.changeStatus(RUNNING), which also
		// activates the truck and starts the timer.
		game.truck.GetComponent<MobileCarController>().setThrottle();
		Host.Run(1);
		Console.WriteLine("Throttle -> started: " + game.gameStarted + ", " + timer());

		// The Collision takes the cone's BoxCollider and, found on the cone itself, its Rigidbody,
		// with a relative velocity of 3 along z.
		game.truck.SendMessage("OnCollisionEnter", new Collision(obstacle, new Vector3(0, 0, 3)));
		Host.Step();
		Console.WriteLine("Truck hits the " + obstacle.name + " -> penalty -5 shown: " + (GameObject.Find("ObstacleUI/Minus5") != null) + ", obstacle " + obstacle.tag + ", " + timer());

		obstacle.transform.position = new Vector3(2, 0, 63);
		float seconds = 1.02f;
		// There is no frame limit: the loop ends only once lostPopup is active, which
		// GameController.changeStatus(LOST) does after pausing the timer. Each pass adds that
		// frame's Time.deltaTime.
		while (!lostPopup.active) {
			Host.Step();
			seconds += Time.deltaTime;
		}
		// One decimal, so 12.34 prints as 12.3.
		Console.WriteLine("Time runs out after " + seconds.ToString("0.0") + " s -> lost popup shown, " + timer());

		lostPopup.SendMessage("Yes");
		// GameController.restartGame hides the lost popup, clears gameStarted and re-initialises
		// the timer, the values this line prints.
		Console.WriteLine("Restart: Yes -> " + timer() + ", popup shown: " + lostPopup.active + ", started: " + game.gameStarted + ", " + obstacle.name + " " + obstacle.tag + " at " + obstacle.transform.position);
	}
}
