using UnityEngine;

/// <summary>
/// Shows an achievement description while the animation plays.
/// </summary>
public class UIAchievementPanel : MonoBehaviour {

	public Animation animation;
	public UILabel text;

		// Use this for initialization
	void Start () {
		
	}
		
		// Update is called once per frame
	void Update () {
		
	}

	public void openPopup(TruckerAchievement achievement){
		// A new achievement that arrives during the animation is dropped and not queued.
		if(!animation.isPlaying){
			text.text = achievement.description;
			animation.Play ();
		}						
	}
}
