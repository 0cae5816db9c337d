/*
 * Builds one game scene in code and drives it frame by frame through Host to check the game's
 * scripts against exact numbers. The scene method and its helpers build the scene inside
 * Host.Load, so every script is wired up before any of them gets Awake. Each test then calls the
 * scripts directly, sets Input, or sends the messages that physics and the UI would send, and
 * advances time with Host.Step and Host.Run. The helper penalty turns a collision into seconds
 * taken off the timer, and gui reads the text drawn in the last frame. Static state such as
 * Levels.currentLevel, Controllers and PlayerPrefs is set by the tests as each one needs it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameSceneTest : GameTest {
	GameController gc;
	UITimer timer;
	Levels levels;
	Truck truck;
	Trailer trailer;
	MobileCarController car;
	UIObstacle obsUI;
	Obstacle cone;
	GameObject[] lv;

	/// <summary>
	/// The timer's progress is read from the UISlider on the timer's own object; 1 is a full span.
	/// </summary>
	UISlider slider { get { return timer.GetComponent<UISlider>(); } }

	/// <summary>Level 1 (18 s, a 36 s span) with a trailer spot and a cone worth 10; level 2 without.</summary>
	void scene(System.Action extra = null) {
		// Set before Load so the level's scripts see level 1 when they wake.
		Levels.currentLevel = 1;
		// Everything made inside this lambda is built while Host.building is set, so AddComponent
		// wakes nothing; Load then sends Awake and OnEnable to the whole scene at once, after
		// every reference below has been assigned.
		Host.Load("game", () => {
			gc = make<GameController>("GameController");
			gc.timer = timer = make<UITimer>("Timer");
			timer.gameObject.AddComponent<UISlider>();
			timer.badge = make<UISprite>("Badge", timer);
			// Turned off during the build, so it never receives OnEnable until the game shows it.
			gc.lostPopup = hidden(make<UIConfirmPopup>("LostPopup").gameObject);
			gc.settingsPanel = child("Settings");
			GameObject t = gc.truck = child("Truck");
			truck = t.AddComponent<Truck>();
			t.AddComponent<Rigidbody>();
			t.AddComponent<Drivetrain>();
			car = t.AddComponent<MobileCarController>();
			trailer = make<Trailer>("Trailer");
			truck.trailer = trailer.gameObject;
			trailer.gameObject.AddComponent<Rigidbody>();
			trailer.leg = child("Leg", trailer);
			trailer.sign = child("Sign");
			obsUI = obstacleUI();
			levels = make<Levels>("Levels");
			// Two levels; Level1 holds a truck spot, a trailer spot and the cone, while Level2 has
			// only a truck spot.
			levels.levels = lv = new[] { child("Level1"), child("Level2") };
			at("TruckPosition", lv[0], 10, 0);
			at("TrailerPosition", lv[0], 10, -8);
			at("TruckPosition", lv[1], 20, 0);
			cone = at("Cone", lv[0], 12, 3).AddComponent<Obstacle>();
			cone.points = 10;
			cone.tag = "Obstacle";
			cone.gameObject.AddComponent<BoxCollider>();
			// Runs inside the same build, so a test's extra objects wake together with the rest of
			// the scene.
			extra?.Invoke();
		});
	}

	/// <summary>
	/// A named child of parent placed at (x, 0, z); the level tests use these as spots and
	/// obstacles.
	/// </summary>
	static GameObject at(string name, GameObject parent, float x, float z) {
		GameObject go = child(name, parent.transform);
		go.transform.position = new Vector3(x, 0, z);
		return go;
	}

	static GameObject hidden(GameObject go) {
		go.SetActive(false);
		return go;
	}

	static UIObstacle obstacleUI() {
		UIObstacle ui = make<UIObstacle>("ObstacleUI");
		ui.minus5 = hidden(child("Minus5", ui)).AddComponent<Animation>();
		ui.minus10 = hidden(child("Minus10", ui)).AddComponent<Animation>();
		return ui;
	}

	/// <summary>Seconds a hit costs on the running timer.</summary>
	float penalty(Component by, GameObject what) {
		// Example: the cone is worth 10 s on a 36 s span, so the slider drops by about 10.02 / 36,
		// counting the 0.02 s step; 10.02 rounds to 10.
		float before = slider.sliderValue;
		// SendMessage delivers the collision to every script on the hitting object, such as Truck
		// or Trailer.
		send(by, "OnCollisionEnter", new Collision(what, Vector3.one));
		// One frame lets the hit show in the slider before it is read.
		Host.Step();
		return Mathf.Round((before - slider.sliderValue) * 36);
	}

	JCar jcar() {
		JCar c = null;
		scene(() => {
			c = make<JCar>("Car");
			c.gameObject.AddComponent<Rigidbody>();
			c.gameObject.AddComponent<AudioSource>();
			c.wheelDrive = JWheelDrive.Back;
			c.frontBar = make<RollBar>("FrontBar", c);
			c.backBar = make<RollBar>("BackBar", c);
			c.transform.position = new Vector3(3, 0, 0);
			c.shiftCentre = at("Centre", c.gameObject, 3, -1).transform;
			Transform[] w = new[] { "FR", "FL", "BR", "BL", "BR2", "BL2" }.Select(n => child(n, c).transform).ToArray();
			c.wheelFR = w[0]; c.wheelFL = w[1]; c.wheelBR = w[2]; c.wheelBL = w[3]; c.wheelBR2 = w[4]; c.wheelBL2 = w[5];
		});
		// Start is only sent on a Step, so the car is stepped once before the test uses it.
		Host.Step();
		return c;
	}

	static void send(Component to, string message, object arg = null) {
		to.gameObject.SendMessage(message, arg);
	}

	/// <summary>
	/// GUILayout.drawn is cleared each Step just before OnGUI, so this is the first line drawn in
	/// the last frame.
	/// </summary>
	static string gui { get { return GUILayout.drawn[0]; } }

	static void spin(WheelCollider[] w, float rpm) {
		foreach (WheelCollider x in w) x.rpm = rpm;
	}

	/// <summary>
	/// The key counts as down for exactly one Step, as GetKeyDown would report for a single frame.
	/// </summary>
	static void press(string key) {
		Input.keysDown.Add(key);
		Host.Step();
		Input.keysDown.Clear();
	}

	[Fact]
	public void LevelsPlaceTheTruckOnTheCurrentLevelAndRestartPutsItBack() {
		// Truck and trailer are expected at Level1's spots, and only the current level is active.
		scene();
		Assert.True(lv[0].active && !lv[1].active);
		Assert.Equal(new Vector3(10, 0, 0), truck.transform.position);
		Assert.Equal(new Vector3(10, 0, -8), trailer.transform.position);

		cone.transform.position = Vector3.zero;
		cone.transform.rotation = Quaternion.Euler(0, 90, 0);
		cone.tag = "Obstacle_Done";
		truck.transform.position = Vector3.zero;
		// Restart is expected to put the moved, turned and retagged cone back as it was built, and
		// the truck back on its spot.
		levels.restart();
		Assert.Equal(new Vector3(12, 0, 3), cone.transform.position);
		Assert.Equal(Quaternion.identity, cone.transform.rotation);
		Assert.Equal("Obstacle", cone.tag);
		Assert.Equal(new Vector3(10, 0, 0), truck.transform.position);

		Levels.currentLevel = 2;
		levels.updateLevelPosition();
		Assert.True(!lv[0].active && lv[1].active);
		Assert.Equal(new Vector3(20, 0, 0), truck.transform.position);
		// Level2 has no trailer spot, and the trailer is expected at the truck's spot.
		Assert.Equal(new Vector3(20, 0, 0), trailer.transform.position);

		// Freeride turns off both levels and restarts at fixed coordinates, not at a level spot.
		Levels.setMode(Levels.Mods.FREERIDE);
		scene();
		Assert.False(lv[0].active || lv[1].active);
		levels.restart();
		Assert.Equal(new Vector3(-128.405f, 100.6f, 417.0199f), truck.transform.position);
		Assert.Equal(new Vector3(-128.405f, 100.6f, 418.0192f), trailer.transform.position);
	}

	[Fact]
	public void FirstPedalStartsTheRaceAndTheTimeRunsOutOnce() {
		scene();
		// Stepping alone starts nothing; only the first pedal does.
		Host.Step();
		Assert.False(gc.gameStarted);

		car.setThrottle();
		Host.Step();
		Assert.True(gc.gameStarted);
		Assert.False(truck.rigidbody.isKinematic);
		// The timer starts with the race; the badge is expected to go between 17.5 s and 18.5 s,
		// half of the 36 s span.
		Host.Run(17.5f);
		Assert.Equal("badge_speed_active", timer.badge.spriteName);
		Host.Run(1);
		Assert.Equal("badge_speed_inactive", timer.badge.spriteName);

		// About 18.5 s plus 10 s of penalty have passed, so the span runs out between the next 7 s
		// and 8 s.
		Assert.Equal(10, penalty(truck, cone.gameObject));
		Host.Run(7);
		Assert.False(gc.lostPopup.active);
		Host.Run(1);
		Assert.True(gc.lostPopup.active);
		// Answering No keeps the popup from showing again while time keeps running; Yes resets the
		// game, the timer and the cone's tag.
		gc.lostPopup.SendMessage("No");
		Host.Run(1);
		Assert.False(gc.lostPopup.active);

		gc.lostPopup.SendMessage("Yes");
		Assert.False(gc.gameStarted);
		Assert.Equal(1f, slider.sliderValue);
		Assert.Equal("Obstacle", cone.tag);

		// closeSettings is expected to restore a time scale of 1.
		Time.timeScale = 0;
		gc.closeSettings();
		Assert.False(gc.settingsPanel.active);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TimerBadgeGoesAtHalfTheSpanWithPenaltiesAndAFullSpanEndsAtOnce() {
		scene();
		Host.Step();
		timer.startTimer();
		// Hitting the cone at once takes 10 s, so the badge goes after 8 s of running time in
		// place of 18 s.
		Assert.Equal(10, penalty(truck, cone.gameObject));
		Host.Run(7.8f);
		Assert.Equal("badge_speed_active", timer.badge.spriteName);
		Host.Run(0.2f);
		Assert.Equal("badge_speed_inactive", timer.badge.spriteName);
		// Once the time runs out the popup is shown at once and the slider ends at 0.
		gc.setFailTime(30);
		Host.Step();
		Assert.True(gc.lostPopup.active);
		Assert.Equal(0f, slider.sliderValue);
	}

	[Fact]
	public void CarInputSteersByButtonsWheelOrTiltAndSetsTheGear() {
		scene();
		Drivetrain drive = truck.GetComponent<Drivetrain>();
		// In button mode left is -1 and right is 1; holding both gives 0, and letting go of left
		// leaves 1.
		car.setSteerLeft();
		Host.Step();
		Assert.Equal(-1f, car.steering);
		car.setSteerRight();
		Host.Step();
		Assert.Equal(0f, car.steering);
		car.unsetSteerLeft();
		Host.Step();
		Assert.Equal(1f, car.steering);

		Controllers.activeController = Controllers.controllerTypes.WHEEL;
		// In wheel mode the value passed is the steering itself.
		car.setSteerLeft(0.3f);
		Host.Step();
		Assert.Equal(0.3f, car.steering);

		Controllers.activeController = Controllers.controllerTypes.TILE;
		// Tilt is read from the gyro: -30 degrees about x is expected to give 0.5, LandscapeRight
		// flips the sign, and -10 degrees gives 0.
		Input.gyro.attitude = Quaternion.AngleAxis(-30, new Vector3(1, 0, 0));
		Host.Step();
		Assert.Equal(0.5f, car.steering, 3);
		Screen.orientation = ScreenOrientation.LandscapeRight;
		Host.Step();
		Assert.Equal(-0.5f, car.steering, 3);
		Input.gyro.attitude = Quaternion.AngleAxis(-10, new Vector3(1, 0, 0));
		Host.Step();
		Assert.Equal(0f, car.steering);

		// Reverse is gear 0 and forward gear 2, as in Drivetrain.
		car.setDirection(false);
		Assert.Equal(0, drive.gear);
		car.setDirection(true);
		Assert.Equal(2, drive.gear);
		// With gear shift on, drive.gear is set by hand, but CarController.FixedUpdate writes the
		// target gear each frame, so the next Step puts 0 back.
		Controllers.setGearShift(true);
		car.setDirection(false);
		drive.gear = 3;
		Host.Step();
		Assert.Equal(0, drive.gear);
	}

	[Fact]
	public void SteeringWheelTurnsUnderTheFingerUpToItsLimitAndSpringsBack() {
		SteeringWheelKZ wheel = null;
		scene(() => {
			make<Camera>("Camera");
			wheel = make<SteeringWheelKZ>("Wheel");
			// The touch positions below are checked against this 4 by 4 box.
			wheel.gameObject.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
			wheel.maximumAngle = 60;
		});
		Controllers.activeController = Controllers.controllerTypes.WHEEL;
		var touch = new UICamera.MouseOrTouch { current = wheel.gameObject, pos = new Vector2(-1, 1) };
		// The touch is placed where the UI camera keeps its touches, so the wheel reads its
		// position each frame.
		UICamera.mTouches[0] = touch;
		Host.Step();
		send(wheel, "OnPress", true);
		Host.Step();
		// The finger moves from (-1, 1) to (-1, 0), a 45 degree turn about the wheel.
		touch.pos = new Vector2(-1, 0);
		Host.Step();
		Assert.Equal(45f, wheel.wheelAngle, 3);
		// Steering is expected one frame later at -45 / 60 = -0.75 of the 60 degree limit.
		Host.Step();
		Assert.Equal(-0.75f, car.steering, 3);
		// From (-1, 1) to (-1, -1) is a 90 degree turn, so the wheel stops at its 60 degree limit.
		touch.pos = new Vector2(-1, -1);
		Host.Step();
		Assert.Equal(60f, wheel.wheelAngle);

		send(wheel, "OnPress", false);
		// After release one 0.02 s step is expected to bring the wheel back 4 degrees; 20 more
		// steps are enough to reach 0.
		Host.Step();
		Assert.Equal(56f, wheel.wheelAngle, 3);
		Host.Run(0.4f);
		Assert.Equal(0f, wheel.wheelAngle);
		Assert.Equal(0f, car.steering);
	}

	[Fact]
	public void JCarDrivesItsDrivenWheelsBrakesShiftsByKeysAndRunsTheEngineSound() {
		JCar c = jcar();
		c.automatic = false;
		WheelCollider[] w = c.GetComponentsInChildren<WheelCollider>();
		AudioSource engine = c.GetComponent<AudioSource>();
		// The centre object at (3, 0, -1) under a car at (3, 0, 0) gives a local centre of mass of
		// (0, 0, -1).
		Assert.Equal(new Vector3(0, 0, -1), c.rigidbody.centerOfMass);
		Input.axes["Vertical"] = 1;
		Host.Step();
		Assert.True(gc.gameStarted);
		// Back-wheel drive: only the four back wheels, in the order FR, FL, BR, BL, BR2, BL2, get
		// motor torque.
		Assert.Equal(new[] { false, false, true, true, true, true }, w.Select(x => x.motorTorque > 0));
		Input.axes["Vertical"] = -1;
		Host.Step();
		Assert.Equal(new[] { 0f, 0f, 2000f, 2000f, 2000f, 2000f }, w.Select(x => x.brakeTorque));

		// Shifting up and then down right away leaves gear 2; only after a second has passed does
		// the second shift take effect.
		press("page up");
		Assert.EndsWith("gear 2", gui);
		press("page down");
		Assert.EndsWith("gear 2", gui);
		Host.Run(1);
		press("page down");
		Assert.EndsWith("gear 1", gui);

		spin(w, 100);
		c.rigidbody.velocity = new Vector3(10, 0, 0);
		Host.Run(3);
		// 10 m/s is 36 km/h; with 100 rpm on each wheel the display is expected to read 900 RPM in
		// gear 1.
		Assert.Equal("Speed 36Km/H, 900RPM, gear 1", gui);
		Assert.True(engine.isPlaying);
		Assert.Equal(1.5f, engine.pitch, 2);
		spin(w, 0);
		// With the wheels stopped the engine sound is expected to keep playing for more than 3.5 s
		// but to stop within 4 s.
		Host.Run(3.5f);
		Assert.True(engine.isPlaying);
		Host.Run(0.5f);
		Assert.False(engine.isPlaying);
	}

	[Fact]
	public void AutomaticGearboxTakesReverseAndFirstAndShiftsByRpmAfterTheDelay() {
		JCar c = jcar();
		WheelCollider[] w = c.GetComponentsInChildren<WheelCollider>();
		// From rest, reverse input in the automatic picks gear 0 and drives backwards without
		// braking.
		Input.axes["Vertical"] = -1;
		Host.Step();
		Assert.EndsWith("gear 0", gui);
		Assert.True(w[2].motorTorque < 0);
		Assert.Equal(0f, w[2].brakeTorque);

		Input.axes["Vertical"] = 1;
		// Forward input while in reverse first brakes, and gear 1 follows within 0.1 s.
		Host.Step();
		Assert.EndsWith("gear 0", gui);
		Assert.Equal(2000f, w[2].brakeTorque);
		Host.Run(0.1f);
		Assert.EndsWith("gear 1", gui);

		// At 500 rpm the shift up is expected between 0.9 s and 1.1 s; at 300 rpm gear 2 is held,
		// and at 0 with no pedal the gearbox drops back to 1.
		spin(w, 500);
		Host.Run(0.9f);
		Assert.EndsWith("gear 1", gui);
		Host.Run(0.2f);
		Assert.EndsWith("gear 2", gui);
		spin(w, 300);
		Host.Run(2);
		Assert.EndsWith("gear 2", gui);
		spin(w, 0);
		Input.axes["Vertical"] = 0;
		Host.Run(1);
		Assert.EndsWith("gear 1", gui);
	}

	[Fact]
	public void TruckCouplesTheTrailerLightsUpCountsDistanceAndPaysForHits() {
		TruckLights lights = null;
		TrailerJoint joint = null;
		scene(() => {
			truck.lights = lights = make<TruckLights>("Lights", truck);
			lights.redLight = hidden(child("Red", lights));
			lights.whiteLight = hidden(child("White", lights));
			joint = make<TrailerJoint>("Joint", truck);
			joint.truck = truck;
		});
		// Only a trigger collider named "Joint" couples the trailer; the collider named "Hook" is
		// ignored.
		send(joint, "OnTriggerEnter", make<BoxCollider>("Hook"));
		Assert.Null(truck.GetComponent<CharacterJoint>());
		send(joint, "OnTriggerEnter", make<BoxCollider>("Joint"));
		Assert.Same(trailer.rigidbody, truck.GetComponent<CharacterJoint>().connectedBody);
		Assert.False(trailer.leg.active || trailer.rigidbody.isKinematic);

		truck.turnOnLights();
		Assert.True(lights.whiteLight.active && !lights.redLight.active);
		truck.turnOffLights();
		// Gear 0 is reverse, so the lights are expected to switch from white to red.
		truck.GetComponent<Drivetrain>().gear = 0;
		truck.turnOnLights();
		Assert.True(lights.redLight.active && !lights.whiteLight.active);
		truck.turnOffLights();
		Assert.False(lights.redLight.active);

		truck.disconnectTrailer();
		Assert.Null(truck.GetComponent<CharacterJoint>());
		Assert.True(trailer.leg.active && trailer.sign.active);

		Host.Step();
		gc.changeStatus(GameController.status.RUNNING);
		// No distance is stored in the first 5.1 s after the game starts running.
		Host.Run(5.1f);
		Assert.False(PlayerPrefs.HasKey("truck_distance"));
		truck.transform.position = new Vector3(100, 0, 0);
		Host.Run(2);
		// 5 is the straight distance from the start at (10, 0, 0) to (13, 0, 4), so the test
		// expects the jump through x = 100 not to be counted.
		truck.transform.position = new Vector3(13, 0, 4);
		Host.Run(3);
		Assert.Equal(5f, PlayerPrefs.GetFloat("truck_distance"), 3);

		GameObject box = child("Box");
		box.AddComponent<BoxCollider>();
		box.tag = "Obstacle";
		// A box with no Obstacle script costs 5 s, is retagged so a second hit costs nothing, and
		// adds 1 to the stored count.
		Assert.Equal(5, penalty(truck, box));
		Assert.True(obsUI.minus5.isPlaying);
		Assert.Equal("Obstacle_Done", box.tag);
		Assert.Equal(0, penalty(truck, box));
		Assert.Equal(1f, PlayerPrefs.GetFloat("truck_obstacle"));
		// Waits past the -5 display, since a second display is not shown while one is still
		// playing.
		Host.Run(1.1f);
		Assert.Equal(10, penalty(truck, cone.gameObject));
		Assert.True(obsUI.minus10.isPlaying);
		Assert.Equal(2f, PlayerPrefs.GetFloat("truck_obstacle"));
	}

	[Fact]
	public void TrailerParksFreesRestartsAndPaysForHits() {
		scene();
		Host.Step();
		timer.startTimer();
		// Freeing the trailer hides its leg and sign and hands it to physics; restart makes it
		// kinematic again with no speed and no turn.
		trailer.disactivate();
		Assert.False(trailer.leg.active || trailer.sign.active || trailer.rigidbody.isKinematic);
		trailer.rigidbody.velocity = Vector3.one;
		trailer.transform.rotation = Quaternion.Euler(0, 90, 0);
		trailer.restart();
		Assert.True(trailer.rigidbody.isKinematic);
		Assert.Equal(Vector3.zero, trailer.rigidbody.velocity);
		Assert.Equal(Quaternion.identity, trailer.transform.rotation);
		trailer.activate();
		Assert.True(trailer.leg.active && trailer.sign.active && trailer.rigidbody.isKinematic);
		trailer.restart();
		Assert.False(trailer.sign.active);

		Assert.Equal(10, penalty(trailer, cone.gameObject));
		Assert.True(obsUI.minus10.isPlaying);
		Assert.Equal("Obstacle_Done", cone.tag);
		Assert.Equal(0, penalty(trailer, cone.gameObject));
		// This box has no collider, yet a trailer hit still costs the default 5 s.
		GameObject box = child("Box");
		box.tag = "Obstacle";
		Assert.Equal(5, penalty(trailer, box));
		Assert.Equal("Obstacle_Done", box.tag);
	}

	[Fact]
	public void PenaltyDisplayShowsMinusFiveOrTenOneAtATime() {
		UIObstacle ui = null;
		Host.Load("game", () => ui = obstacleUI());
		// While -5 plays, a call for -10 is expected to do nothing; after 1.1 s a value of 7 is
		// expected to show -10.
		ui.showUI(5);
		Assert.True(ui.minus5.isPlaying && ui.minus5.gameObject.active);
		ui.showUI(10);
		Assert.False(ui.minus10.isPlaying || ui.minus10.gameObject.active);
		Host.Run(1.1f);
		ui.showUI(7);
		Assert.True(ui.minus10.isPlaying && ui.minus10.gameObject.active);
		ui.hideUI();
		Assert.False(ui.minus10.isPlaying || ui.minus10.gameObject.active);
	}

	[Fact]
	public void TutorialShowsATriggeredStepOnceAndStoresTheLastOne() {
		UITutorial tut = null;
		TutorialCollider trigger = null;
		Collider player = null;
		Host.Load("game", () => {
			tut = make<UITutorial>("Parking");
			tut.steps = new[] { "A", "B", "C" }.Select(n => hidden(child(n, tut))).ToArray();
			// The trigger's name matches step "A", which it is expected to show.
			trigger = make<TutorialCollider>("A", tut);
			player = make<BoxCollider>("Truck");
		});
		GameObject[] s = tut.steps;
		send(trigger, "OnTriggerEnter", player);
		Assert.True(s[0].active && !s[1].active && !s[2].active);
		tut.nextStep();
		// After nextStep the same trigger is expected not to show A again.
		send(trigger, "OnTriggerEnter", player);
		Assert.True(!s[0].active && s[1].active);
		tut.nextStep();
		Assert.True(s[2].active);
		// Nothing is stored until the tutorial passes its last step; then the key is built from
		// the tutorial object's name.
		Assert.False(PlayerPrefs.HasKey("tutorial_Parking"));
		tut.nextStep();
		Assert.False(s[2].active);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial_Parking"));

		// hideStep on the last step is expected to store the key again after the stored values are
		// cleared.
		PlayerPrefs.DeleteAll();
		tut.showStep("C");
		tut.hideStep();
		Assert.False(s[2].active);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial_Parking"));
	}

	[Fact]
	public void CameraButtonsPickTheViewAnchorEasesAndLodSetsCullDistances() {
		CameraFollow follow = null;
		UISprite[] b = null;
		UICameraAnchor anchor = null;
		Host.Load("game", () => {
			follow = make<CameraFollow>("PlayerCamera");
			follow.target = child("Truck").transform;
			follow.target.position = new Vector3(1, 0, 0);
			follow.views = new[] { new Vector3(0, 2, -5), new Vector3(0, 10, 0) };
			Transform bar = child("CameraButtons").transform;
			b = new[] { make<UISprite>("Back", bar), make<UISprite>("Top", bar) };
			// The second button picks view 1, so the camera sits at the target (1, 0, 0) plus (0,
			// 10, 0).
			b[1].gameObject.AddComponent<UICameraOrientation>().orientation = 1;
			anchor = make<UICameraAnchor>("Anchor");
			// The LOD script is expected to copy layer 8's distance to the camera tagged
			// MainCamera.
			make<LODcam>("LOD").lodDistances[8] = 300;
			make<Camera>("Main").tag = "MainCamera";
		});
		Host.Step();
		send(b[1], "OnClick");
		Host.Step();
		Assert.Equal(new Vector3(1, 10, 0), follow.transform.position);
		Assert.Equal(new[] { "camera_inactive", "camera_active" }, b.Select(s => s.spriteName));
		Assert.Equal(300f, Camera.main.layerCullDistances[8]);

		anchor.moveTo(new Vector3(10, 0, 0));
		// After 1.1 s the anchor is expected partway to x = 10, and no further movement follows in
		// the next second.
		Host.Run(1.1f);
		float x = anchor.transform.position.x;
		Assert.InRange(x, 5, 9);
		Host.Run(1);
		Assert.Equal(x, anchor.transform.position.x);
		anchor.moveToOrigin();
		Host.Run(1.1f);
		Assert.InRange(anchor.transform.position.x, 0.1f, x / 2);
	}

	[Fact]
	public void AchievementsAreEarnedOnceShownOneAtATimeAndEarnedAgainAfterReset() {
		UIAchievementPanel panel = null;
		Host.Load("game", () => {
			panel = make<UIAchievementPanel>("AchievementPanel");
			panel.animation = panel.gameObject.AddComponent<Animation>();
			panel.text = make<UILabel>("Text", panel);
		});
		System.Action<string> update = TruckerAchievements.updateAchievements;
		// 49 obstacles earn nothing; 50 earns the obstacle achievement and plays the panel.
		PlayerPrefs.SetFloat("truck_obstacle", 49);
		update("obstacle");
		Assert.False(panel.animation.isPlaying);
		PlayerPrefs.SetFloat("truck_obstacle", 50);
		update("obstacle");
		Assert.True(panel.animation.isPlaying);
		Assert.Equal("50 obstacles hit", panel.text.text);
		// The distance achievement is stored while the panel is busy, but its text is not shown
		// over the current one.
		PlayerPrefs.SetFloat("truck_distance", 10000);
		update("distance");
		Assert.Equal(1, PlayerPrefs.GetInt("achievement_distance"));
		Assert.Equal("50 obstacles hit", panel.text.text);

		Host.Run(1.1f);
		// An achievement already earned is not shown again until resetAchievements.
		update("obstacle");
		Assert.False(panel.animation.isPlaying);
		PlayerPrefs.SetInt("highscore", 1000);
		update("highscore");
		Assert.Equal("A highscore total of 1000", panel.text.text);
		Host.Run(1.1f);
		TruckerAchievements.resetAchievements();
		update("obstacle");
		Assert.True(panel.animation.isPlaying);
	}

	/// <summary>
	/// A mesh of two vertices at the given x with one material, as a part for the scene helpers.
	/// </summary>
	static MeshFilter part(string name, Component parent, float x, Material m) {
		MeshFilter f = make<MeshFilter>(name, parent);
		f.transform.position = new Vector3(x, 0, 0);
		f.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(1, 0, 2) } };
		f.sharedMesh.triangles = new[] { 0, 1, 1 };
		f.gameObject.AddComponent<MeshRenderer>().material = m;
		return f;
	}

	/// <summary>
	/// A grounded wheel whose ground point sits at the given height; its suspension distance is 1.
	/// </summary>
	static WheelCollider grounded(float y) {
		WheelCollider w = make<WheelCollider>("Wheel");
		w.suspensionDistance = 1;
		w.isGrounded = true;
		w.groundHit.point = new Vector3(0, y, 0);
		return w;
	}

	[Fact]
	public void SceneHelpersCombineMeshesHideRenderersBreakFencesTurnMeshesAndMeasureRoll() {
		Material stone = new Material("Stone"), wood = new Material("Wood");
		CombineChildren one = null, two = null;
		DisableObjects tunnel = null;
		Fence fence = null;
		MeshFilter turned = null;
		Host.Load("game", () => {
			one = make<CombineChildren>("Walls");
			part("A", one, 0, stone);
			part("B", one, 5, stone);
			two = make<CombineChildren>("Houses");
			part("A", two, 0, stone);
			part("B", two, 5, wood);
			tunnel = make<DisableObjects>("Tunnel");
			tunnel.theObject = part("Lamp", null, 0, stone).gameObject;
			part("Bulb", tunnel.theObject.transform, 0, wood);
			fence = make<Fence>("Fence");
			turned = part("Arrow", null, 0, stone);
			turned.gameObject.AddComponent<RotatePivot180>();
			RollBar bar = make<RollBar>("RollBar");
			bar.WheelL = grounded(-0.2f);
			bar.WheelR = grounded(-0.6f);
		});
		Host.Step();
		// Both parts share stone, so their meshes are joined into one on the parent, B's vertices
		// moved by its x of 5.
		Assert.Equal(new[] { Vector3.zero, new Vector3(1, 0, 2), new Vector3(5, 0, 0), new Vector3(6, 0, 2) },
			one.GetComponent<MeshFilter>().sharedMesh.vertices);
		Assert.True(one.renderer.enabled && one.renderer.material == stone);
		Assert.False(GameObject.Find("Walls/A").renderer.enabled || GameObject.Find("Walls/B").renderer.enabled);
		// With two materials there is one child named "Combined mesh" per material, and none on
		// the parent.
		Assert.Null(two.GetComponent<MeshFilter>());
		Assert.Equal(new[] { "Stone", "Wood" }, two.GetComponentsInChildren<Renderer>()
			.Where(r => r.name == "Combined mesh").Select(r => r.material.name).OrderBy(n => n));

		// Any collider entering the trigger hides every renderer under the object, and leaving
		// shows them again.
		send(tunnel, "OnTriggerEnter", fence.gameObject.AddComponent<BoxCollider>());
		Assert.DoesNotContain(tunnel.theObject.GetComponentsInChildren<Renderer>(), r => r.enabled);
		send(tunnel, "OnTriggerExit", fence.GetComponent<BoxCollider>());
		Assert.True(tunnel.theObject.GetComponentsInChildren<Renderer>().All(r => r.enabled));

		GameObject body = child("Truck");
		body.AddComponent<Rigidbody>().mass = 2;
		GameObject hull = child("Hull", body.transform);
		// Hull has no Rigidbody of its own; the hitting body, of mass 2, is its parent. A speed of
		// 0.4 leaves the fence standing, while 1 is expected to give it a Rigidbody of mass 200
		// and destroy the fence script.
		send(fence, "OnCollisionEnter", new Collision(hull, new Vector3(0.4f, 0, 0)));
		Assert.Null(fence.rigidbody);
		send(fence, "OnCollisionEnter", new Collision(hull, new Vector3(1, 0, 0)));
		Assert.Equal(200f, fence.rigidbody.mass);
		Assert.False(fence);

		// The mesh is expected turned half a circle about the vertical axis, so (1, 0, 2) becomes
		// (-1, 0, -2).
		Assert.Equal(new Vector3(-1, 0, -2), turned.sharedMesh.vertices[1]);
		// The two wheels are compressed by different amounts, and the roll bar is expected to push
		// them with equal and opposite forces.
		Assert.Equal(200000f, Debug.rays[0].Value.y, 0);
		Assert.Equal(-200000f, Debug.rays[1].Value.y, 0);
	}
}
