/*
 * Loads the credits scene when a touch or mouse click lands on this GUI texture.
 */
using UnityEngine;

public class Credits : MonoBehaviour {
	void Update () {
		if(Input.touchCount > 0){
			foreach (Touch touch in Input.touches){
				if(guiTexture.HitTest (touch.position)){
					Application.LoadLevel("credits");
				}
			}
		}
	}
	
	void OnMouseUp(){
		Application.LoadLevel("credits");
	}
}
