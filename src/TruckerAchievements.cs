using UnityEngine;

/// <summary>
/// One achievement: earned once its stat, stored in PlayerPrefs under key, reaches goal.
/// </summary>
public class TruckerAchievement {
	public string id;
	public string kind;
	public string key;
	public float goal;
	public string description;
	public bool earned;

	public TruckerAchievement(string id, string kind, string key, float goal, string description){
		this.id = id;
		this.kind = kind;
		this.key = key;
		this.goal = goal;
		this.description = description;
	}

	/// <summary>
	/// The highscore total is stored as an int, the other stats as floats.
	/// </summary>
	public float stat(){
		if(kind == "highscore"){
			return PlayerPrefs.GetInt(key);
		}
		return PlayerPrefs.GetFloat(key);
	}
}

/// <summary>
/// Checks the stats that the game counts (three-star levels, highscore total, obstacles hit,
/// distance driven) against their goals; an achievement is stored as earned once and shown in the
/// scene's AchievementPanel.
/// </summary>
public class TruckerAchievements {

	private static TruckerAchievement[] achievements = null;

	public static void init(){
		achievements = new TruckerAchievement[] {
			new TruckerAchievement("achievement_stars", "stars", "truck_3stars", 10, "Ten levels with three stars"),
			new TruckerAchievement("achievement_highscore", "highscore", "highscore", 1000, "A highscore total of 1000"),
			new TruckerAchievement("achievement_obstacle", "obstacle", "truck_obstacle", 50, "50 obstacles hit"),
			new TruckerAchievement("achievement_distance", "distance", "truck_distance", 10000, "10 km driven")
		};

		foreach(TruckerAchievement a in achievements){
			a.earned = PlayerPrefs.GetInt(a.id) == 1;
		}
	}

	public static void updateAchievements(string kind){
		if(achievements == null){
			init();
		}

		foreach(TruckerAchievement a in achievements){
			if(a.kind == kind && !a.earned && a.stat() >= a.goal){
				a.earned = true;
				PlayerPrefs.SetInt(a.id, 1);
				Debug.Log("ACHIEVEMENT: " + a.description);

				GameObject panel = GameObject.Find("AchievementPanel");
				if(panel != null){
					panel.GetComponent<UIAchievementPanel>().openPopup(a);
				}
			}
		}
	}

	public static void resetAchievements(){
		if(achievements == null){
			init();
		}

		foreach(TruckerAchievement a in achievements){
			a.earned = false;
			PlayerPrefs.SetInt(a.id, 0);
		}
	}
}
