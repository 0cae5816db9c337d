/*
 * Clicking this camera button sets the player camera's orientation and marks this sprite active
 * and every other sprite under its parent inactive.
 */
using UnityEngine;

public class UICameraOrientation : MonoBehaviour {

	public int orientation;
	public string name;

	void OnClick () {
		setActive();
	}

	public void setActive(){
		CameraFollow follow = GameObject.Find("PlayerCamera").GetComponent<CameraFollow>();
		
		follow.changeOrientation(orientation);
		
		UISprite[] buttons = gameObject.transform.parent.GetComponentsInChildren<UISprite>();
		
		foreach(UISprite button in buttons){
			button.spriteName = "camera_inactive";
		}
		
		gameObject.GetComponent<UISprite>().spriteName = "camera_active";
	}
}
