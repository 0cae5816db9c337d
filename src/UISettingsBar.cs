/*
 * A 0 to 100 slider value, shown as a sprite fill, that is written to the setting named by type.
 */
using UnityEngine; 
using System.Collections.Generic;

public class UISettingsBar : MonoBehaviour {

	public UISprite bar;

	private static Dictionary<string,int> cr;

	public string type = string.Empty;

	/// <summary>
	/// The amount added or removed each time up or down is called.
	/// </summary>
	public float stepValue = 0.5f;

	private float _val = 100;


	public void up(){
		if(_val < 100){
			_val += stepValue;	
			updateBar();
		}
	}
	
	public void down(){
		if(_val > 0){
			_val -= stepValue;	
			updateBar();
		}
	}

	public void save(){
		updateValues();
	}

	public void setValue(float val){
		// Converts a 0 to 1 value to a percentage. For example, 0.734 becomes 73, and the fill
		// becomes 0.73.
		_val = Mathf.Round(val*100);
		updateBar();
	}


	private void updateValues(){
		// A type with no case here saves nothing.
		switch(type){
		case "music":
			SoundManager.getInstance().SetMusicValue(_val/100);
			break;
		case "sound":
			SoundManager.getInstance().SetSoundValue(_val/100);
			break;
		case "sensivity":
			Controllers.setSensitivity(_val/100);
			break;
		}
	}

	private void updateBar(){
		bar.fillAmount = _val/100;
	}
}
