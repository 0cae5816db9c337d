/*
 * Fills the info popup for the chosen truck and then shows the popup.
 */
using UnityEngine; 

public class UIInfoButton : MonoBehaviour { 

	public Levels.TruckTypes truckType;

	public bool isKidsMode;

	public InfoPanel infoPopup;

	public UISprite truckImage;

	public UILabel steering;
	public UILabel speed;
	public UILabel weight;

	void OnClick(){

		
		// Outside kids mode each case sets four stat values and starts the popup animation. In
		// kids mode only the sprite changes. Truck types with no case leave the popup's contents
		// unchanged.
		switch(truckType){
		case Levels.TruckTypes.TRUCK_1:
			if(isKidsMode){truckImage.spriteName = "truck2_kids";				
			}else{
				infoPopup.setAcceleration(0.2f);
				infoPopup.setSpeed(0.4f);
				infoPopup.setHandling(0.7f);
				infoPopup.setWeight(0.5f);

				infoPopup.isAnimating = true;
				truckImage.spriteName = "truck2";
			}
			break;
		case Levels.TruckTypes.TRUCK_2: 
			if(isKidsMode){truckImage.spriteName = "truck1_kids";				
				
			}else{
				truckImage.spriteName = "truck1";
				infoPopup.setAcceleration(0.6f);
				infoPopup.setSpeed(0.5f);
				infoPopup.setHandling(0.8f);
				infoPopup.setWeight(0.4f);

				infoPopup.isAnimating = true;
				
			}
			
			break;

		}
		NGUITools.SetActive(infoPopup.gameObject,true);
	}

}
