/*
 * Shows tutorial steps one at a time and saves completion in PlayerPrefs under tutorial_ plus this
 * object's name once the last step is hidden or passed.
 */
using UnityEngine;

public class UITutorial : MonoBehaviour {

	public GameObject[] steps;
	public GameObject currentStep;
	public int currentStepNumber;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void showStep(string stepName){
		int i = 0;
		
		foreach(GameObject step in steps){
			i++;
			if(stepName == step.name){
				NGUITools.SetActive(step, true);

				currentStep = step;
				// One-based, so steps[currentStepNumber] in nextStep is the following step: for
				// steps A, B, C, showStep("B") stores 2 and nextStep then shows C.
				currentStepNumber = i;
			}else{
				NGUITools.SetActive(step, false);
			}
		}
	}

	public void hideStep(){
		if(currentStep != null){
			NGUITools.SetActive(currentStep, false);

			if(currentStepNumber == steps.Length){
				levelDone();
			}


			currentStep = null;
			currentStepNumber = 0;
		}
	}

	public void nextStep(){
		NGUITools.SetActive(currentStep, false);

		if(currentStepNumber < steps.Length){
			currentStep = steps[currentStepNumber];
			currentStepNumber ++;

			NGUITools.SetActive(currentStep, true);
		}else{
			levelDone();
		}
	}

	public void levelDone(){
		PlayerPrefs.SetInt("tutorial_"+gameObject.name, 1);
	}
}
