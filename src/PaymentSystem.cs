using UnityEngine;

/// <summary>
/// In-app purchases through the billing store. The popup shows the state of the purchase; a paid
/// item's unlock is sent upwards from the object that asked for it.
/// </summary>
public class PaymentSystem {

	private static GameObject infoPopup = null;

	public static void SetInfoPopup(GameObject popup){
		infoPopup = popup;
	}

	public static void buyItem(string item, GameObject receiver){
		Debug.Log("BUY: " + item);
		BuyInfoPopup popup = infoPopup.GetComponent<BuyInfoPopup>();
		popup.changeStatus("pending");

		BillingStore.Purchase(item, (bool paid) => {
			if(!paid){
				popup.changeStatus("buy_error");
				return;
			}

			popup.changeStatus("end");
			switch(item){
			case "unlock_all_levels":
				receiver.SendMessageUpwards("unlockAllLevels");
				break;
			case "kids_mode_unlock":
				receiver.SendMessageUpwards("unlockMode");
				break;
			case "truck_2_unlock":
				receiver.SendMessageUpwards("unlockTruck");
				break;
			}
		});
	}
}
