using UnityEngine;

/// <summary>
/// Fires its tutorial step once only, by the trigger's own name, on the parent Tutorial.
/// </summary>
public class TutorialCollider : MonoBehaviour {

	private bool _isDone = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col){
		if(!_isDone){
			_isDone = true;

			UITutorial tutorial = transform.parent.GetComponent<UITutorial>();
			tutorial.showStep(gameObject.name);
		}
	}
}
