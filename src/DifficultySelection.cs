/*
 * Button handler that stores the chosen difficulty in Levels. In career mode it opens the
 * level-select panel and fills its buttons from a freshly built level list; in any other mode it
 * loads the pregame scene directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class DifficultySelection : MonoBehaviour {

	public Levels.Difficulty difficulty;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick() {
		Levels.setDifficulty(difficulty);
		if (Levels.getMode() == Levels.Mods.CAREER) {
            MenuController.getInstance().Show ("LevelsPanel");
			Debug.Log(Levels.getLevelType().ToString()+" "+Levels.getTruck().ToString()+" "+difficulty.ToString());
			// Levels.init must run before the buttons are filled, because getLevels returns the
			// list that init builds. Each button's 1-based levelNumber indexes that 36-entry list,
			// so button 1 reads levels[0].
			Levels.init (Levels.getLevelType(), Levels.getTruck(), difficulty);
			List<Levels.Level> levels = Levels.getLevels();
			Debug.Log(levels.Count);
			LevelSelection[] buttons = GameObject.Find("LevelsPanel").GetComponentsInChildren<LevelSelection>();
			foreach(LevelSelection button in buttons) {
				button.setLevel (levels[button.levelNumber-1]);
			}
		} else {
			Application.LoadLevel ("pregame");
		}
	}
}
