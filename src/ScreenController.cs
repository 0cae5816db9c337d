using UnityEngine;

/// <summary>
/// Made by the first menu load and kept across scenes; plays the menu music on a loop at the stored
/// music value.
/// </summary>
public class ScreenController : MonoBehaviour {

	public AudioClip menuMusic;

	void Awake () {
		DontDestroyOnLoad(gameObject);
		gameObject.AddComponent<AudioSource>();
	}

	// Start runs after MenuController has handed over the music.
	void Start () {
		AudioSource source = GetComponent<AudioSource>();
		source.clip = menuMusic;
		source.loop = true;
		source.volume = SoundManager.getInstance().GetMusicValue();
		source.Play();
	}
}
