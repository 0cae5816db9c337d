/*
 * Drives the menu scene's UI components through Host, which loads a named scene with a setup
 * callback and advances frames with Step and Run. Helpers build the object trees each component
 * reads: a MenuController with three named panels and four truck buttons, level buttons with badge
 * and lock sprites, settings bars with hold buttons, and a purchase popup. Tests send the same
 * OnClick and OnPress messages the UI would, advance time where animations or store replies are
 * involved, and assert on sprites, active flags, positions and PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using static Levels.TruckTypes;
using Xunit;

public class MenuTest : GameTest {
	/// <summary>
	/// Tests call Show and read currentPanel by these panel names, so TruckPanel, DifficultyPanel
	/// and LevelsPanel must keep them; the help panel is the centring component's own object.
	/// </summary>
	static MenuController menu() {
		MenuController m = make<MenuController>("MenuController");
		m.centerComp = make<UICenterOnChild>("HelpPanel");
		m.helpPanel = m.centerComp.gameObject;
		m.panels = new[] { child("TruckPanel"), child("DifficultyPanel"), child("LevelsPanel") };
		m.levelsWrapper = hidden("LevelsWrapper");
		m.truck1Normal = child("Truck1Normal");
		m.truck1Kids = child("Truck1Kids");
		m.truck2Normal = child("Truck2Normal");
		m.truck2Kids = child("Truck2Kids");
		return m;
	}

	/// <summary>
	/// Popups start inactive so a test can see them being opened.
	/// </summary>
	static GameObject hidden(string name) {
		GameObject go = child(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// The popup label carries the purchase state text, such as Connecting... and Payment failed.
	/// </summary>
	static BuyInfoPopup buyPopup() {
		BuyInfoPopup p = hidden("BuyInfoPopup").AddComponent<BuyInfoPopup>();
		p.label = make<UILabel>("Label", p);
		return p;
	}

	/// <summary>
	/// Builds a level button under a panel with every child it references, so setLevel and a click
	/// can switch the badges, background, pro mark and lock.
	/// </summary>
	static LevelSelection button(int n, GameObject panel) {
		LevelSelection b = make<LevelSelection>("Level" + n, panel.transform);
		b.levelNumber = n;
		b.label = make<UILabel>("Label", b);
		b.badges = child("Badges", b);
		b.speedBadge = make<UISprite>("Speed", b);
		b.parkingBadge = make<UISprite>("Parking", b);
		b.cleanBadge = make<UISprite>("Clean", b);
		b.background = make<UISprite>("Background", b);
		b.proBadge = child("Pro", b);
		b.lockSprite = child("Lock", b);
		return b;
	}

	static GameObject collider(string name) {
		return child(name).AddComponent<BoxCollider>().gameObject;
	}

	/// <summary>
	/// Unlock buttons count as on when their BoxCollider is enabled.
	/// </summary>
	static bool on(GameObject go) { return go.GetComponent<BoxCollider>().enabled; }

	static UITruckUnlock truckUnlock() {
		UITruckUnlock t = make<UITruckUnlock>("TruckUnlock");
		t.unlockPopup = child("UnlockPopup");
		t.freedrive = collider("Freedrive");
		t.carrier = collider("Carrier");
		return t;
	}

	/// <summary>
	/// type is also the object name and selects which setting the bar shows and changes.
	/// </summary>
	static UISettingsBar bar(string type, Component parent) {
		UISettingsBar b = make<UISettingsBar>(type, parent);
		b.type = type;
		b.bar = make<UISprite>("Bar", b);
		return b;
	}

	/// <summary>
	/// Points a hold button at its bar, naming the method that changes the value while pressed and
	/// the save method.
	/// </summary>
	static GameObject hold(UISettingsBar bar, string method) {
		UISettingsBarButton b = make<UISettingsBarButton>(method, bar);
		b.receiver = bar.gameObject;
		b.updateMethod = method;
		b.saveMethod = "save";
		return b.gameObject;
	}

	[Fact]
	public void StartUpPlaysMusicAndSignsInOnce() {
		// Facebook starts uninitialised and the stars achievement is already recorded, so the
		// achievement panel must stay still when stars is updated.
		FacebookManager.isInited = false;
		PlayerPrefs.SetInt("achievement_stars", 1);
		PlayerPrefs.SetFloat("truck_3stars", 10);
		MenuController m = null;
		Animation achieved = null;
		BuyInfoPopup popup = null;
		Host.Load("menu", () => {
			m = menu();
			m.music = new AudioClip("menu");
			// TruckPanel starts offset at x 1200 and has slid to 0 after 0.4 seconds.
			m.panels[0].transform.localPosition = new Vector3(1200, 0, -1);
			m.paymentInfoPanel = (popup = buyPopup()).gameObject;
			achieved = child("AchievementPanel").AddComponent<Animation>();
			achieved.gameObject.AddComponent<UIAchievementPanel>().animation = achieved;
		});
		Host.Run(0.4f);
		Assert.Equal(0, m.panels[0].transform.localPosition.x, 3);
		// Start-up creates a ScreenController object whose AudioSource loops the menu music.
		GameObject screen = GameObject.Find("ScreenController");
		AudioSource source = screen.GetComponent<AudioSource>();
		Assert.True(source.clip == m.music && source.isPlaying && source.loop);
		Assert.True(FacebookManager.isInited);
		TruckerAchievements.updateAchievements("stars");
		Assert.False(achieved.isPlaying);
		// buyItem shows the popup given as paymentInfoPanel, first with Connecting....
		PaymentSystem.buyItem("kids_mode_unlock", m.gameObject);
		Assert.Equal("Connecting...", popup.label.text);

		// Loading the menu a second time must not sign in again; after the ScreenController is
		// destroyed none is found, and Google Play still counts one sign-in across both loads.
		Host.Load("menu", () => menu());
		Host.Step();
		Object.Destroy(screen);
		Assert.Null(GameObject.Find("ScreenController"));
		Assert.Equal(1, GooglePlayManager.Instance.signIns);
	}

	[Fact]
	public void PanelsShowTheTrucksButtonsAndGoBack() {
		MenuController m = null;
		Host.Load("menu", () => m = menu());
		// Showing DifficultyPanel turns on only the normal and kids buttons of the current truck.
		Levels.setTruck(TRUCK_1);
		m.Show("DifficultyPanel");
		Assert.True(m.truck1Normal.active && m.truck1Kids.active && !m.truck2Normal.active && !m.truck2Kids.active);
		Levels.setTruck(TRUCK_2);
		m.Show("DifficultyPanel");
		Assert.True(!m.truck1Normal.active && !m.truck1Kids.active && m.truck2Normal.active && m.truck2Kids.active);

		// LevelsPanel turns the levels wrapper on; after going back it stays on for about 0.2
		// seconds and is hidden by 0.4.
		m.Show("LevelsPanel");
		Host.Run(0.4f);
		Assert.True(m.levelsWrapper.active);
		m.goBack();
		Assert.Equal("DifficultyPanel", m.currentPanel.name);
		Host.Run(0.2f);
		Assert.True(m.levelsWrapper.active);
		Host.Run(0.2f);
		Assert.False(m.levelsWrapper.active);
		// A second goBack reaches the first panel.
		m.goBack();
		Assert.Equal("TruckPanel", m.currentPanel.name);
	}

	[Fact]
	public void TruckAndWeatherOpenTheDifficultyPanel() {
		MenuController m = null;
		TruckSelection truck = null;
		GameObject weather = null;
		Host.Load("menu", () => {
			m = menu();
			truck = make<TruckSelection>("Truck1Freeride");
			truck.truck = TRUCK_1;
			truck.mode = Levels.Mods.FREERIDE;
			weather = make<WeatherSelection>("Rain").gameObject;
		});
		// Both weather and truck buttons open DifficultyPanel; the truck button also sets mode and
		// truck in Levels.
		weather.SendMessage("OnClick");
		Assert.Equal("DifficultyPanel", m.currentPanel.name);
		m.goBack();
		truck.gameObject.SendMessage("OnClick");
		Assert.Equal("DifficultyPanel", m.currentPanel.name);
		Assert.Equal(Levels.Mods.FREERIDE, Levels.getMode());
		Assert.Equal(TRUCK_1, Levels.getTruck());
		Assert.True(m.truck1Normal.active);
	}

	[Fact]
	public void DifficultyBindsTheLevelsOrStartsFreeride() {
		MenuController m = null;
		DifficultySelection kids = null;
		LevelSelection[] bts = null;
		Host.Load("menu", () => {
			m = menu();
			kids = make<DifficultySelection>("Kids");
			kids.difficulty = Levels.Difficulty.KIDS;
			bts = new[] { button(1, m.panels[2]), button(2, m.panels[2]), button(36, m.panels[2]) };
		});
		// The truck is still TRUCK_2 from the shared setup, so choosing kids with RAIN writes the
		// KIDS_RAIN_TRUCK_2 keys up to level 36 and binds each button to its Level, with only
		// level 1 unlocked.
		Levels.setLevelType(Levels.LevelTypes.RAIN);
		kids.gameObject.SendMessage("OnClick");
		Assert.True(PlayerPrefs.HasKey("KIDS_RAIN_TRUCK_2_36"));
		foreach (LevelSelection b in bts) Assert.Same(Levels.getLevel(b.levelNumber), b.lvl);
		Assert.False(bts[0].lockSprite.active);
		Assert.True(bts[1].lockSprite.active && bts[2].lockSprite.active);

		// In FREERIDE the same click loads pregame one frame later instead.
		Levels.setMode(Levels.Mods.FREERIDE);
		kids.gameObject.SendMessage("OnClick");
		Host.Step();
		Assert.Equal("pregame", Application.loadedLevelName);
	}

	[Fact]
	public void LevelButtonsShowBadgesAndStartOrAskToBuy() {
		Levels.init(Levels.LevelTypes.NORMAL, TRUCK_2, Levels.Difficulty.NORMAL);
		Levels.Level seven = Levels.getLevel(7), twelve = Levels.getLevel(12);
		// Level 7 lacks the parking badge and level 12 has all three; labels use two digits.
		seven.Unlocked = seven.SpeedBadge = seven.CleanBadge = true;
		twelve.Unlocked = twelve.SpeedBadge = twelve.ParkingBadge = twelve.CleanBadge = true;
		LevelSelection[] bts = null;
		BuyInfoPopup popup = null;
		Host.Load("menu", () => {
			PaymentSystem.SetInfoPopup((popup = buyPopup()).gameObject);
			GameObject panel = child("LevelsPanel");
			bts = new[] { button(7, panel), button(12, panel), button(3, panel) };
		});
		foreach (LevelSelection b in bts) b.setLevel(Levels.getLevel(b.levelNumber));
		Assert.Equal("07", bts[0].label.text);
		Assert.Equal("12", bts[1].label.text);
		Assert.Equal("badge_parking_inactive", bts[0].parkingBadge.spriteName);
		Assert.Equal("badge_clean_active", bts[0].cleanBadge.spriteName);
		Assert.False(bts[0].proBadge.active);
		// All three badges give the gold background and show the pro mark.
		Assert.Equal("level_bttn_bg_gold", bts[1].background.spriteName);
		Assert.True(bts[1].proBadge.active);

		// A locked level opens the purchase popup, and with the store unpaid it stays locked after
		// the reply.
		bts[2].gameObject.SendMessage("OnClick");
		Assert.Equal("Connecting...", popup.label.text);
		Host.Step();
		Assert.False(Levels.getLevel(3).Unlocked);
		Assert.True(bts[2].lockSprite.active);

		// An unlocked level becomes currentLevelObject, and pregame loads after one frame.
		bts[0].gameObject.SendMessage("OnClick");
		Assert.Same(Levels.getLevel(7), Levels.currentLevelObject);
		Host.Step();
		Assert.Equal("pregame", Application.loadedLevelName);
	}

	[Fact]
	public void HelpWalksFiveScreensAndFollowsASwipe() {
		MenuController m = null;
		Host.Load("menu", () => {
			m = menu();
			m.helpPopup = hidden("HelpPopup");
			m.helpLeftArrow = child("Left");
			m.helpRightArrow = child("Right");
		});
		// Reads where SpringPanel is sending the help panel.
		System.Func<float> target = () => m.helpPanel.GetComponent<SpringPanel>().target.x;
		m.showHelp();
		Assert.True(m.helpPopup.active && m.helpRightArrow.active);
		Assert.False(m.helpLeftArrow.active);
		// Five steps forward from the first screen stop at -2800, four screens of 700, and hide
		// the right arrow; five steps back return to 0.
		for (int i = 0; i < 5; i++) m.nextHelp();
		Assert.Equal(-2800, target());
		Assert.False(m.helpRightArrow.active);
		for (int i = 0; i < 5; i++) m.prevHelp();
		Assert.Equal(0, target());
		Assert.False(m.helpLeftArrow.active);

		// Centring on Screen_3 shows both arrows, and one step from it lands at -2100, three
		// screens of 700.
		m.centerComp.CenterOn(child("Screen_3", m.helpPanel.transform).transform);
		Assert.True(m.helpLeftArrow.active && m.helpRightArrow.active);
		m.nextHelp();
		Assert.Equal(-2100, target());
		m.closeHelp();
		Assert.False(m.helpPopup.active);
	}

	[Fact]
	public void OptionsStayClosedWhileInfoIsOpen() {
		MenuController m = null;
		Host.Load("menu", () => {
			m = menu();
			m.infoPopup = hidden("InfoPopup");
			m.optionsPopup = hidden("OptionsPopup");
			m.buyPanel = child("BuyPanel");
		});
		// openOptions is ignored while the info popup is open and works once it is closed.
		m.openInfo();
		m.openOptions();
		Assert.True(m.infoPopup.active);
		Assert.False(m.optionsPopup.active);
		m.closeInfo();
		m.openOptions();
		Assert.True(m.optionsPopup.active);
		m.hideBuyPopup();
		Assert.False(m.buyPanel.active);
	}

	[Fact]
	public void ScoreAndRateOpenTheirPopups() {
		MenuController m = null;
		Rate rate = null;
		Host.Load("menu", () => {
			m = menu();
			rate = make<Rate>("Rate");
			rate.ratePopup = hidden("RatePopup").AddComponent<RatePopup>();
		});
		GooglePlayManager play = GooglePlayManager.Instance;
		play.leaderboards.Clear();
		// The score reported to overall_score is what showScore displays.
		play.reportScore(540, "overall_score");
		m.showScore();
		Assert.Equal("[overall_score, 540]", play.shown);
		m.showRate();
		Assert.True(rate.ratePopup.gameObject.active);
	}

	[Fact]
	public void PurchasesFailUnpaidAndUnlockWhenPaid() {
		BuyInfoPopup popup = null;
		UIModeUnlock mode = null;
		UITruckUnlock truck = null;
		GameObject panel = null;
		Host.Load("menu", () => {
			PaymentSystem.SetInfoPopup((popup = buyPopup()).gameObject);
			mode = make<UIModeUnlock>("KidsUnlock");
			mode.kidsMode = collider("Kids");
			truck = truckUnlock();
			panel = make<UILevels>("LevelsPanel").gameObject;
			for (int i = 1; i <= 36; i++) button(i, panel);
		});
		// Unpaid, the popup shows Connecting... on click, Payment failed one frame later, and
		// hides after about 2 seconds with nothing unlocked.
		mode.gameObject.SendMessage("OnClick");
		Assert.Equal("Connecting...", popup.label.text);
		Host.Step();
		Assert.Equal("Payment failed", popup.label.text);
		Host.Run(2.1f);
		Assert.False(popup.gameObject.active);
		Assert.False(PlayerPrefs.HasKey("kids_mode_unlocked") || on(mode.kidsMode));

		// Paid, a locked level button, kids mode and truck each buy; one frame later every level
		// and button is unlocked, both flags are stored, the colliders turn on and the unlock
		// buttons hide.
		BillingStore.SetPaysForTest(true);
		Levels.init(Levels.LevelTypes.NORMAL, TRUCK_2, Levels.Difficulty.NORMAL);
		LevelSelection[] bts = panel.GetComponentsInChildren<LevelSelection>();
		bts[1].setLevel(Levels.getLevel(2));
		bts[1].gameObject.SendMessage("OnClick");
		mode.gameObject.SendMessage("OnClick");
		truck.gameObject.SendMessage("OnClick");
		Host.Step();
		Assert.All(Levels.getLevels(), l => Assert.True(l.Unlocked));
		Assert.All(bts, b => Assert.False(b.lockSprite.active));
		Assert.Equal(1, PlayerPrefs.GetInt("kids_mode_unlocked"));
		Assert.True(on(mode.kidsMode));
		Assert.False(mode.gameObject.active);
		Assert.Equal(1, PlayerPrefs.GetInt("truck_2_unlocked"));
		Assert.True(on(truck.freedrive) && on(truck.carrier));
		Assert.False(truck.gameObject.active);

		// A new truck unlock object reads the stored flag, starting hidden with its colliders on.
		Host.Load("menu", () => truck = truckUnlock());
		Assert.False(truck.gameObject.active);
		Assert.True(on(truck.freedrive) && on(truck.carrier));
	}

	[Fact]
	public void SettingsShowAndStoreControllerGearAndBars() {
		// These values are stored before the load, so the bars must show them as fill amounts, and
		// WHEEL puts the control panel at x -900.
		Controllers.setSensitivity(0.3f);
		SoundManager.getInstance().SetMusicValue(0.6f);
		SoundManager.getInstance().SetSoundValue(0.2f);
		Controllers.setController(Controllers.controllerTypes.WHEEL);
		UISettings s = null;
		GameObject musicDown = null, sensUp = null;
		Host.Load("menu", () => {
			s = make<UISettings>("Options");
			s.sensitivity = bar("sensivity", s);
			s.music = bar("music", s);
			s.sound = bar("sound", s);
			s.gear = make<UISprite>("Gear", s);
			s.controlPanel = child("Controls", s);
			musicDown = hold(s.music, "down");
			sensUp = hold(s.sensitivity, "up");
		});
		Assert.Equal(0.3, s.sensitivity.bar.fillAmount, 3);
		Assert.Equal(0.6, s.music.bar.fillAmount, 3);
		Assert.Equal(0.2, s.sound.bar.fillAmount, 3);
		Assert.Equal(-900, s.controlPanel.transform.localPosition.x);
		s.nextController();
		// One step forward then four back ends at panel position 0 with controller 0 stored.
		for (int i = 0; i < 4; i++) s.prevController();
		Assert.Equal(0, s.controlPanel.GetComponent<SpringPanel>().target.x);
		Assert.Equal(0, PlayerPrefs.GetInt("controller", -1));

		s.switchGear();
		Assert.Equal("gearshift_pro", s.gear.spriteName);
		Assert.True(Controllers.getGearShift());

		// Holding for 0.2 seconds moves music from 0.6 to 0.55 and sensitivity from 0.3 to 0.35;
		// the stored values are read after release.
		musicDown.SendMessage("OnPress", true);
		sensUp.SendMessage("OnPress", true);
		Host.Run(0.2f);
		Assert.Equal(0.55, s.music.bar.fillAmount, 3);
		musicDown.SendMessage("OnPress", false);
		sensUp.SendMessage("OnPress", false);
		Assert.Equal(0.55, SoundManager.getInstance().GetMusicValue(), 3);
		Assert.Equal(0.35, Controllers.getSensitivity(), 3);

		PlayerPrefs.SetInt("achievement_stars", 1);
		s.resetAchiements();
		Assert.Equal(0, PlayerPrefs.GetInt("achievement_stars"));

		// closeSettings restores Time.timeScale to 1 through a GameController holding this panel,
		// and closeOptions hides the panel.
		make<GameController>("GameController").settingsPanel = s.gameObject;
		Time.timeScale = 0;
		s.closeSettings();
		Assert.Equal(1, Time.timeScale);
		s.gameObject.SetActive(true);
		s.closeOptions();
		Assert.False(s.gameObject.active);
	}

	[Fact]
	public void InfoButtonsShowTheTruckAndGrowItsBars() {
		InfoPanel info = null;
		UISprite image = null;
		UIInfoButton[] bts = new UIInfoButton[4];
		Host.Load("menu", () => {
			info = hidden("InfoPopup").AddComponent<InfoPanel>();
			info.acceleration = child("Acceleration", info);
			info.speed = child("Speed", info);
			info.weight = child("Weight", info);
			info.handling = child("Handling", info);
			image = make<UISprite>("TruckImage");
			for (int i = 0; i < 4; i++) {
				bts[i] = make<UIInfoButton>("Info" + i);
				bts[i].truckType = i < 2 ? TRUCK_1 : TRUCK_2;
				bts[i].isKidsMode = i % 2 == 1;
				bts[i].infoPopup = info;
				bts[i].truckImage = image;
			}
		});
		// Per the asserts, the TRUCK_1 buttons show the truck2 images and the TRUCK_2 buttons the
		// truck1 images; bar sizes are localScale.x times 100 and match for both buttons of a
		// truck.
		string[] images = { "truck2", "truck2_kids", "truck1", "truck1_kids" };
		int[][] bars = { new[] { 20, 40, 50, 70 }, new[] { 60, 50, 40, 80 } };
		GameObject[] shown = { info.acceleration, info.speed, info.weight, info.handling };
		for (int i = 0; i < 4; i++) {
			bts[i].gameObject.SendMessage("OnClick");
			Assert.Equal(images[i], image.spriteName);
			// After 0.5 seconds the first acceleration bar is at 0.1, short of its final 0.2; by
			// 1.02 seconds every bar is at full size.
			Host.Run(0.5f);
			if (i == 0) Assert.Equal(0.1, info.acceleration.transform.localScale.x, 3);
			Host.Run(0.52f);
			Assert.Equal(bars[i / 2], shown.Select(g => (int)System.Math.Round(g.transform.localScale.x * 100)));
		}
	}

	[Fact]
	public void PaginationLightsTheCentredOrClickedPage() {
		UILevelPaggination scroll = null;
		UIPagePagination[] dots = new UIPagePagination[3];
		Host.Load("menu", () => {
			scroll = make<UILevelPaggination>("LevelsScroll");
			scroll.gameObject.AddComponent<UICenterOnChild>();
			scroll.pages = new UISprite[3];
			GameObject row = child("Pages");
			for (int i = 0; i < 3; i++) {
				dots[i] = make<UIPagePagination>("Page_" + (i + 1), row.transform);
				scroll.pages[i] = dots[i].gameObject.AddComponent<UISprite>();
				// Each dot sends the scroll to its own value: 0, -700 or -1400.
				dots[i].springPanel = dots[i].content = scroll.gameObject;
				dots[i].value = -700 * i;
			}
		});
		// Renders the three page sprites as a string of 1 for pagination_on and 0 otherwise.
		System.Func<string> lit = () => string.Concat(scroll.pages.Select(p => p.spriteName == "pagination_on" ? 1 : 0));
		Host.Step();
		// Centring on a child named Page_2 lights the second dot; clicking the third dot lights it
		// at once, and the scroll reaches -1400 within 2 seconds.
		scroll.centerComp.CenterOn(child("Page_2", scroll).transform);
		Assert.Equal("010", lit());
		dots[2].gameObject.SendMessage("OnClick");
		Assert.Equal("001", lit());
		Host.Run(2);
		Assert.Equal(-1400, scroll.transform.localPosition.x, 2);
		scroll.centerComp.CenterOn(child("Page_1", scroll).transform);
		Assert.Equal("100", lit());
	}
}
