/*
 * Hides every renderer under theObject while something is inside this trigger and shows them again
 * on exit, using the renderer list cached in Start.
 */
using UnityEngine;

public class DisableObjects : MonoBehaviour
{
	
	
	public GameObject theObject;
	
	private Renderer[] renders;
	
	void Start ()
	{
		Component[] components = theObject.transform.GetComponentsInChildren (typeof(Renderer));
		
		renders = new Renderer[components.Length];
		for (int i=0; i<components.Length; i++) {
			renders [i] = (Renderer)components [i];
		}
		
		
		if (renders == null)
			renders = new Renderer [0];
	}
	
	void OnTriggerEnter ()
	{
		foreach (Renderer child in renders) {
			child.enabled = false;
		}
	}	
	
	
	void OnTriggerExit ()
	{		
		foreach (Renderer child in renders) {
			child.enabled = true;
		}

	}
	
}
