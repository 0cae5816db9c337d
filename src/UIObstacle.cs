/*
 * Shows a minus-5 or minus-10 points animation on the scene's obstacle UI.
 */
using UnityEngine;

public class UIObstacle : MonoBehaviour {

	private static UIObstacle _instance = null;

	public Animation minus5, minus10;

	/// <summary>
	/// Lazy lookup by the object name "ObstacleUI". When that object is absent this returns null
	/// and searches again on the next call.
	/// </summary>
	public static UIObstacle getInstance(){
		if (_instance == null)
		{
			GameObject obj = GameObject.Find("ObstacleUI");
			if (obj != null)
			{
				_instance = obj.GetComponent<UIObstacle>();
			}			
		}
		return _instance;
	}

	public void showUI(int points){
		// A new request is ignored while either animation is still playing. A points value of 5
		// plays minus5, and any other value plays minus10.
		if(!minus5.isPlaying && !minus10.isPlaying){
			if(points == 5){
				NGUITools.SetActive(minus5.gameObject,true);
				minus5.Play();
			}else{
				NGUITools.SetActive(minus10.gameObject,true);
				minus10.Play();
			}
		}
	}

	public void hideUI(){
		if(minus5.isPlaying){
			minus5.Stop();
			NGUITools.SetActive(minus5.gameObject,false);
		}

		if(minus10.isPlaying){
			minus10.Stop();
			NGUITools.SetActive(minus10.gameObject,false);
		}
	}
}
