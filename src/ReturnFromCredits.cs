/*
 * Loads the main menu scene when a touch or mouse click lands on this GUI texture.
 */
using UnityEngine;

public class ReturnFromCredits : MonoBehaviour {
	// Update is called once per frame
	void Update () {
		if(Input.touchCount > 0){
			foreach (Touch touch in Input.touches){
				if(guiTexture.HitTest (touch.position)){
					Application.LoadLevel("mainmenu");
				}
			}
		}
	}
	
	void OnMouseUp(){
		Application.LoadLevel("mainmenu");
	}
}
