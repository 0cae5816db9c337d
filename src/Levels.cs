/*
 * Holds the game's level state. Static fields keep the chosen mode, difficulty, truck and level
 * type, and init builds 36 Level records whose badges, unlock flag and best score live in
 * PlayerPrefs. The keys are built from difficulty, level type, truck type and level number. The
 * scene instance, reached through getInstance, shows only the current level's GameObject and
 * places the truck and optional trailer at marker children inside it. init must run, directly or
 * through getLevel, before setLevel, getLevel(int) or getLevelNext can index the list with a
 * 1-based number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Levels : MonoBehaviour {
    public GameObject[] levels;
    private GameObject currentLevelGO;

    public enum Mods {
        CAREER = 0,
        FREERIDE = 1,
    }

    public enum Difficulty {
        NORMAL = 0,
        KIDS = 1,
    }

    public enum LevelTypes {
        NORMAL = 0,
        RAIN = 1,
        SNOW = 2
    }

    public enum TruckTypes {
        TRUCK_1 = 0,
        TRUCK_2 = 1,
        KIDS = 2
    }

    /// <summary>
    /// Saved progress of one level for one difficulty, level type and truck combination. The
    /// constructor loads the stored data and writes default keys when they are missing, so merely
    /// building the list creates PlayerPrefs entries.
    /// </summary>
    public class Level {
        private bool unlocked, speedBadge, parkingBadge, cleanBadge;
        private int highscore;
        private int score;
        private int number;
        public LevelTypes type;
        public TruckTypes truckType;
        private Difficulty difficulty;
        /// <summary>
        /// Base time limit that init overwrites through TimeNeed; the getter doubles it for KIDS.
        /// </summary>
        private int timeNeed = 120;

        public Level(int levelNum, LevelTypes leveltype, TruckTypes trucktype, Difficulty diff) {
            number = levelNum;
            type = leveltype;
            truckType = trucktype;
            difficulty = diff;

            // The badge key looks like "NORMAL_RAIN_TRUCK_1_3" for difficulty NORMAL, type RAIN,
            // truck TRUCK_1 and level 3. Its value holds one character per badge, in the order
            // speed, parking, clean, with '1' meaning earned.
            if (PlayerPrefs.HasKey(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_" + levelNum)) {
                string result = PlayerPrefs.GetString(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_" + levelNum);
                // Reads indexes 0 to 2, so the stored string must have at least three characters;
                // save always writes exactly three.
                if (result[0] == '1') {
                    speedBadge = true;
                }
                if (result[1] == '1') {
                    parkingBadge = true;
                }
                if (result[2] == '1') {
                    cleanBadge = true;
                }
            } else {
                PlayerPrefs.SetString(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_" + levelNum, "000");
            }

            // The unlock key adds "_Unlock_" before the number. A stored 0 means locked and any
            // other value means unlocked.
            if (PlayerPrefs.HasKey(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_Unlock_" + number)) {
                int result = PlayerPrefs.GetInt(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_Unlock_" + number);
                if (result == 0) {
                    unlocked = false;
                } else {
                    unlocked = true;
                }
            } else {
                // With no stored flag, only level 1 starts unlocked, and the default is written at
                // once so later reads find it.
                if (levelNum == 1) {
                    unlocked = true;
                    PlayerPrefs.SetInt(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_Unlock_" + number, 1);
                } else {
                    unlocked = false;
                    PlayerPrefs.SetInt(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_Unlock_" + number, 0);
                }
            }

            // Best score for this level, stored under "_Score_" plus the number, with a default of
            // 0.
            if (PlayerPrefs.HasKey(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_Score_" + number)) {
                int result = PlayerPrefs.GetInt(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_Score_" + number);
                highscore = result;
            } else {
                PlayerPrefs.SetInt(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_Score_" + number, 0);
            }
        }

        /// <summary>
        /// Writes the current badges back as a three-character string and returns true if any badge
        /// is set. Reaching all three badges can advance the global star counter, and beating the
        /// cached best score updates both the per-level and the global score totals.
        /// </summary>
        public bool save() {
            bool proSave = false;
            string before = PlayerPrefs.GetString(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_" + number);
            Debug.Log("SAVE:");
            Debug.Log(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_" + number);
            string result = string.Empty;
            if (speedBadge) {
                result = "1";
                proSave = true;
            } else {
                result = "0";
            }
            if (parkingBadge) {
                result += "1";
                proSave = true;
            } else {
                result += "0";
            }
            if (cleanBadge) {
                result += "1";
                proSave = true;
            } else {
                result += "0";
            }
            Debug.Log(result);
            Debug.Log(before);
            // The before check stops a replay of an already perfect level from counting again. If
            // the counter already exists, going from 24 to 25 sets truck_2_unlocked; if it is
            // missing, it starts at 1 without that check.
            if (result == "111" && before != "111") {
                if (PlayerPrefs.HasKey("truck_3stars")) {
                    float stars = PlayerPrefs.GetFloat("truck_3stars");
                    if (stars + 1 >= 25) {
                        PlayerPrefs.SetInt("truck_2_unlocked", 1);
                    }
                    PlayerPrefs.SetFloat("truck_3stars", stars + 1);
                } else {
                    PlayerPrefs.SetFloat("truck_3stars", 1);
                }
                TruckerAchievements.updateAchievements("stars");
            }
            PlayerPrefs.SetString(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_" + number, result);
			// The global "highscore" is kept as a sum of per-level bests. For example, a total of
			// 500 with this level's old best of 120 and a new score of 150 becomes 500 - 120 + 150
			// = 530.
			if (highscore < score) {	
				PlayerPrefs.SetInt(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_Score_" + number, score);
				if (PlayerPrefs.HasKey("highscore")) {
					int hs = PlayerPrefs.GetInt("highscore");
					hs -= highscore;
					hs += score;
					PlayerPrefs.SetInt("highscore", hs);
					Debug.Log("New HighScore: " + hs);
				} else {
					PlayerPrefs.SetInt("highscore", score);
					Debug.Log("Init HighScore: " + score);
				}
				TruckerAchievements.updateAchievements("highscore");
				// Updating the cached best keeps a second save in the same session from adding the
				// difference again.
				highscore = score;
                Debug.Log("reportScore: "+score);
                // Reports this level's score, not the running total, under the id "overall_score".
                GooglePlayManager.Instance.reportScore(score, "overall_score");
			}
            return proSave;
		}

        /// <summary>
        /// The getter doubles the stored time for KIDS difficulty, so level 1's 18 becomes 36. The
        /// setter stores the raw value.
        /// </summary>
        public int TimeNeed {
            get {
                Debug.Log(difficulty);
                if (difficulty == Levels.Difficulty.KIDS) {
                    return timeNeed * 2;
                } else {
                    return timeNeed;
                }
            }

            set {
                timeNeed = value;
            }
        }

        public bool CleanBadge {
            get {
                return cleanBadge;
            }

            set {
                cleanBadge = value;
            }
        }

        public int Number {
            get {
                return number;
            }

            set {
                number = value;
            }
        }

        public bool ParkingBadge {
            get {
                return parkingBadge;
            }

            set {
                parkingBadge = value;
            }
        }

        public int Score {
            get {
                return score;
            }

            set {
                score = value;
            }
        }

        public int HighScore {
            get {
                return highscore;
            }

            set {
                highscore = value;
            }
        }

        public bool SpeedBadge {
            get {
                return speedBadge;
            }

            set {
                speedBadge = value;
            }
        }

        public LevelTypes Type {
            get {
                return type;
            }

            set {
                type = value;
            }
        }

        /// <summary>
        /// The getter reads PlayerPrefs on every call rather than the cached unlocked field, so it
        /// sees changes written by other Level objects with the same key. A missing key means
        /// locked, and only a stored 1 counts as unlocked.
        /// </summary>
        public bool Unlocked {
            get {
                if (PlayerPrefs.HasKey(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_Unlock_" + number)) {
                    if (PlayerPrefs.GetInt(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_Unlock_" + number) == 1) {
                        return true;
                    } else {
                        return false;
                    }
                } else {
                    return false;
                }
            }

            // Persists the flag immediately as 1 or 0 under the same unlock key.
            set {
                unlocked = value;
                if (value) {
                    PlayerPrefs.SetInt(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_Unlock_" + number, 1);
                } else {
                    PlayerPrefs.SetInt(difficulty.ToString() + "_" + type.ToString() + "_" + truckType.ToString() + "_Unlock_" + number, 0);
                }
            }
        }
    }

    /// <summary>
    /// 1-based number of the selected level. getLevel falls back to this value when no level object
    /// has been selected yet.
    /// </summary>
    public static int currentLevel = 5;
    /// <summary>
    /// Stays null until setLevel runs. getLevel treats null as "no list chosen" and builds a
    /// default one.
    /// </summary>
    public static Level currentLevelObject = null;

    private static Difficulty _currentDifficulty = Difficulty.NORMAL;
    private static Mods _currentMod = Mods.CAREER;
    private static TruckTypes _currentTruck = TruckTypes.TRUCK_2;
    private static LevelTypes _currentLevelType = LevelTypes.NORMAL;
    /// <summary>
    /// A single shared list. init clears and refills it in place, so a reference obtained from
    /// getLevels sees the new contents.
    /// </summary>
    private static List<Level> _currentLevels = new List<Level>();

    /// <summary>
    /// Builds levels 1 to 36 for the given combination, giving each its own time limit from the
    /// switch. Every construction reads or creates that level's PlayerPrefs keys.
    /// </summary>
    public static void init(LevelTypes type, TruckTypes truck, Difficulty diff) {
        _currentLevels.Clear();

        Debug.Log("LEVEL INIT");
        Debug.Log(type.ToString() + " " + truck.ToString() + " " + diff.ToString());
        for (int i = 1; i <= 36; i++) {
            Level l = new Level(i, type, truck, diff);
            switch (i) {
                case 1:
                    l.TimeNeed = 18;
                    break;

                case 2:
                    l.TimeNeed = 22;
                    break;

                case 3:
                    l.TimeNeed = 24;
                    break;

                case 4:
                    l.TimeNeed = 20;
                    break;

                case 5:
                    l.TimeNeed = 26;
                    break;

                case 6:
                    l.TimeNeed = 15;
                    break;

                case 7:
                    l.TimeNeed = 12;
                    break;

                case 8:
                    l.TimeNeed = 22;
                    break;

                case 9:
                    l.TimeNeed = 38;
                    break;

                case 10:
                    l.TimeNeed = 50;
                    break;

                case 11:
                    l.TimeNeed = 18;
                    break;

                case 12:
                    l.TimeNeed = 29;
                    break;

                case 13:
                    l.TimeNeed = 35;
                    break;

                case 14:
                    l.TimeNeed = 34;
                    break;

                case 15:
                    l.TimeNeed = 20;
                    break;

                case 16:
                    l.TimeNeed = 37;
                    break;

                case 17:
                    l.TimeNeed = 40;
                    break;

                case 18:
                    l.TimeNeed = 17;
                    break;

                case 19:
                    l.TimeNeed = 22;
                    break;

                case 20:
                    l.TimeNeed = 38;
                    break;

                case 21:
                    l.TimeNeed = 25;
                    break;

                case 22:
                    l.TimeNeed = 15;
                    break;

                case 23:
                    l.TimeNeed = 23;
                    break;

                case 24:
                    l.TimeNeed = 33;
                    break;

                case 25:
                    l.TimeNeed = 20;
                    break;

                case 26:
                    l.TimeNeed = 50;
                    break;

                case 27:
                    l.TimeNeed = 55;
                    break;

                case 28:
                    l.TimeNeed = 34;
                    break;

                case 29:
                    l.TimeNeed = 30;
                    break;

                case 30:
                    l.TimeNeed = 45;
                    break;

                case 31:
                    l.TimeNeed = 30;
                    break;

                case 32:
                    l.TimeNeed = 55;
                    break;

                case 33:
                    l.TimeNeed = 38;
                    break;

                case 34:
                    l.TimeNeed = 32;
                    break;

                case 35:
                    l.TimeNeed = 47;
                    break;

                case 36:
                    l.TimeNeed = 55;
                    break;

                default:
                    l.TimeNeed = 90;
                    break;
            }
            _currentLevels.Add(l);
        }
    }

    /// <summary>
    /// Returns the live list, not a copy; it is empty until init runs.
    /// </summary>
    public static List<Level> getLevels() {
        return _currentLevels;
    }

    private static Levels _instance = null;

    /// <summary>
    /// Filled by addObstalce; restart calls restart on each entry.
    /// </summary>
    private List<Obstacle> _obstacles = new List<Obstacle>();

    /// <summary>
    /// Hides every level object, then in career mode shows the one for currentLevel and moves the
    /// truck onto it. The levels array must hold at least currentLevel entries, ordered by level
    /// number.
    /// </summary>
    private void Awake() {
        foreach (GameObject go in levels) {
            NGUITools.SetActive(go, false);
        }
        if (getMode() == Mods.CAREER) {
            NGUITools.SetActive(levels[currentLevel - 1], true);
            moveTruck();
        }
    }

    /// <summary>
    /// Looks up the GameObject named "Levels" on the first call and caches its component.
    /// GameObject.Find only returns active objects.
    /// </summary>
    public static Levels getInstance() {
        if (_instance == null) {
            _instance = GameObject.Find("Levels").GetComponent<Levels>();
        }
        return _instance;
    }

    /// <summary>
    /// Set the level to the game manager.
    /// </summary>
    /// <param name="level">Level.</param>
    public static void setLevel(int level) {
        // The number is 1-based: setLevel(3) stores currentLevel 3 and takes _currentLevels[2].
        currentLevel = level;
        currentLevelObject = _currentLevels[level - 1];
    }

    /// <summary>
    /// When nothing was selected, builds the list for NORMAL, TRUCK_1 and NORMAL difficulty, not
    /// for the stored static choices, and then selects currentLevel.
    /// </summary>
    public static Level getLevel() {
        if (currentLevelObject == null) {
            init(LevelTypes.NORMAL, TruckTypes.TRUCK_1, Difficulty.NORMAL);
            setLevel(currentLevel);
        }
        return _currentLevels[currentLevel - 1];
    }

    /// <summary>
    /// Because currentLevel is 1-based, _currentLevels[currentLevel] is the following level. For
    /// level 36 of 36 it returns null.
    /// </summary>
    public static Level getLevelNext() {
        if (currentLevel < _currentLevels.Count) {
            return _currentLevels[currentLevel];
        } else {
            return null;
        }
    }

    public static Level getLevel(int num) {
        return _currentLevels[num - 1];
    }

    /// <summary>
    /// These accessors only hold the player's choices. None of them rebuilds the level list, so
    /// init must be called again after a change for it to take effect.
    /// </summary>
    public static void setDifficulty(Difficulty diff) {
        _currentDifficulty = diff;
    }

    public static Difficulty getDifficulty() {
        return _currentDifficulty;
    }

    public static void setMode(Mods mod) {
        _currentMod = mod;
    }

    public static Mods getMode() {
        return _currentMod;
    }

    public static void setLevelType(LevelTypes type) {
        _currentLevelType = type;
    }

    public static LevelTypes getLevelType() {
        return _currentLevelType;
    }

    public static void setTruck(TruckTypes truck) {
        _currentTruck = truck;
    }

    public static TruckTypes getTruck() {
        return _currentTruck;
    }

    /// <summary>
    /// Assumes currentLevel has just advanced by one: it hides the previous level's object and
    /// shows the new one. currentLevel must be at least 2, or the index becomes -1.
    /// </summary>
    public void updateLevelPosition() {
        NGUITools.SetActive(levels[currentLevel - 2], false);
        NGUITools.SetActive(levels[currentLevel - 1], true);
        moveTruck();
    }

    public void addObstalce(Obstacle ob) {
        _obstacles.Add(ob);
    }

    /// <summary>
    /// Resets every registered obstacle, then puts the truck back at the level start.
    /// </summary>
    public void restart() {
        foreach (Obstacle ob in _obstacles) {
            ob.restart();
        }
        moveTruck();
    }

    /// <summary>
    /// In freeride the truck returns to its initial spot. In career mode it moves to the child
    /// "TruckPosition" of the current level object, found by the path "&lt;level
    /// name&gt;/TruckPosition". If a "TrailerPosition" child exists, the trailer is detached first
    /// and then placed there.
    /// </summary>
    private void moveTruck() {
        if (getMode() == Mods.FREERIDE) {
            GameController.getInstance().truck.GetComponent<Truck>().moveToInit();
        } else {
            currentLevelGO = levels[currentLevel - 1];
            GameObject targetPosition = GameObject.Find(currentLevelGO.name + "/TruckPosition");
            GameController.getInstance().truck.GetComponent<Truck>().moveTo(targetPosition.transform);
            GameObject trailerTargetPosition = GameObject.Find(currentLevelGO.name + "/TrailerPosition");
            if (trailerTargetPosition != null) {
                GameController.getInstance().truck.GetComponent<Truck>().disconnectTrailer();
                GameController.getInstance().truck.GetComponent<Truck>().moveTrailerTo(trailerTargetPosition.transform);
            }
        }
    }

    /// <summary>
    /// Unlocks the level after the current one; after the last level there is none.
    /// </summary>
    public void unlockLevel() {
        // Persists the unlock through the Unlocked setter, which writes 1 to PlayerPrefs.
        Level next = getLevelNext();
        if (next != null) {
            next.Unlocked = true;
        }
    }

    /// <summary>
    /// num is 1-based, like setLevel, and must lie within the built list.
    /// </summary>
    public void unlockLevel(int num) {
        Level next = getLevel(num);
        next.Unlocked = true;
    }
}
