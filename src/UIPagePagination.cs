/*
 * A page-indicator button that scrolls a panel to a fixed x position.
 */
using UnityEngine; 

public class UIPagePagination : MonoBehaviour {

	public GameObject springPanel;

	public GameObject content;

	public float value;

	void OnClick(){
		SpringPanel.Begin(springPanel, new Vector3(value,12.94721f,0f),6f);
		Debug.Log(content.transform.localPosition);
		// Every sibling indicator, including this one, is switched off first, so only this button
		// ends up on.
		UISprite[] sprites = transform.parent.GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites){
			sprite.spriteName = "pagination_off";
		}
		GetComponent<UISprite>().spriteName = "pagination_on";
	}
	
}
