using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from a blank engine: no objects, empty PlayerPrefs, the game's statics at
/// their defaults and a store that answers unpaid.
/// </summary>
public abstract class GameTest {
	protected GameTest() {
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Levels.currentLevel = 5;
		Levels.currentLevelObject = null;
		Levels.getLevels().Clear();
		Levels.setMode(Levels.Mods.CAREER);
		Levels.setDifficulty(Levels.Difficulty.NORMAL);
		Levels.setTruck(Levels.TruckTypes.TRUCK_2);
		Levels.setLevelType(Levels.LevelTypes.NORMAL);
		Controllers.activeController = Controllers.controllerTypes.LEFT;
		TruckerAchievements.init();
		BillingStore.SetPaysForTest(false);
		UICamera.mTouches.Clear();
		Debug.rays.Clear();
	}

	/// <summary>A new object with one component, under parent where given.</summary>
	protected static T make<T>(string name, Component parent = null) where T : Component {
		return child(name, parent).AddComponent<T>();
	}

	protected static GameObject child(string name, Component parent = null) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}
}
