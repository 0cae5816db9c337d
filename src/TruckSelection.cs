using UnityEngine;

/// <summary>
/// Menu button that stores the truck and mode for this button and then opens the difficulty panel.
/// </summary>
public class TruckSelection : MonoBehaviour {

	public Levels.TruckTypes truck  = Levels.TruckTypes.TRUCK_2;
	public Levels.Mods  mode = Levels.Mods.CAREER;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){

		// Set before Show, because Show reads Levels.getTruck() to pick which difficulty buttons
		// to show.
		Levels.setMode(mode);
		Levels.setTruck(truck);

		MenuController.getInstance().Show("DifficultyPanel");
	}
}
