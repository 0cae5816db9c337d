/*
 * Lights the page indicator that matches the item UICenterOnChild has just centered.
 */
using UnityEngine; 

public class UILevelPaggination : MonoBehaviour {

	public UISprite[] pages;
	public UICenterOnChild centerComp;

	// Use this for initialization
	void Start () {
		centerComp = gameObject.GetComponent<UICenterOnChild>();
		centerComp.onFinished += onFinish;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void onFinish(){
		Debug.Log(centerComp.centeredObject.name);
		foreach(UISprite s in pages){
			s.spriteName = "pagination_off";

			// Matching is by GameObject name, so each page sprite must share its name with the
			// centered object it stands for.
			if(s.gameObject.name == centerComp.centeredObject.name){
				s.spriteName = "pagination_on";
			}
		}

	}
}
