using UnityEngine;

/// <summary>
/// Music and sound volumes from 0 to 1, kept in PlayerPrefs. The music value is the volume of the
/// menu music that ScreenController plays.
/// </summary>
public class SoundManager {

	private static SoundManager _instance = null;

	public static SoundManager getInstance(){
		if(_instance == null){
			_instance = new SoundManager();
		}
		return _instance;
	}

	public float GetMusicValue(){
		return PlayerPrefs.GetFloat("music", 1f);
	}

	public void SetMusicValue(float val){
		PlayerPrefs.SetFloat("music", val);

		GameObject screenController = GameObject.Find("ScreenController");
		if(screenController != null){
			screenController.GetComponent<AudioSource>().volume = val;
		}
	}

	public float GetSoundValue(){
		return PlayerPrefs.GetFloat("sound", 1f);
	}

	public void SetSoundValue(float val){
		PlayerPrefs.SetFloat("sound", val);
	}
}
