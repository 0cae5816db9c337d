using UnityEngine;

public class UILevels : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Unlocks every child LevelSelection that has a level and reapplies it to refresh the display.
	/// Entries without a level are skipped.
	/// </summary>
	public void unlockAllLevels(){
		LevelSelection[] levels = gameObject.GetComponentsInChildren<LevelSelection>();

		foreach(LevelSelection s in levels){
			if(s.lvl != null){
				s.lvl.Unlocked = true;
				s.setLevel(s.lvl);
			}
		}
	}
}
