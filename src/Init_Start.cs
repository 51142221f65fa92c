/*
 * On the first run it saves the tutorial as shown, activates the first group of objects and hides
 * the second. On every run, the first mouse press or touch then hides the first group, shows the
 * second and removes this component.
 */
using UnityEngine;

public class Init_Start : MonoBehaviour {

	public GameObject[] tutorialObjects;
	public GameObject[] tutorialObjects2;
	
	void Awake () 
	{
		if (DataSaver.IsTutorialShowed == false) {
			DataSaver.IsTutorialShowed = true;
			foreach (GameObject obj in tutorialObjects) {
				obj.SetActive(true);
			}
			foreach (GameObject obj in tutorialObjects2) {
				obj.SetActive(false);
			}
		}
		
	}

	// Update is called once per frame
	void Update () 
	{
	
		if (Input.GetMouseButtonDown (0)) {
			foreach (GameObject obj in tutorialObjects) {
				obj.SetActive(false);
			}
			foreach (GameObject obj in tutorialObjects2) {
				obj.SetActive(true);
			}
			Destroy(this);
		}
		
		if (Input.touches.Length > 0) {
			foreach (GameObject obj in tutorialObjects) {
				obj.SetActive(false);
			}
			foreach (GameObject obj in tutorialObjects2) {
				obj.SetActive(true);
			}
			Destroy(this);
		}
	}
}
