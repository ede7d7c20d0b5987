/*
 * Touching or clicking this GUI texture shows the Loading texture and loads the game scene; Escape
 * quits.
 */
using UnityEngine;

public class NewGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {		
		if(Input.touchCount > 0){
			foreach (Touch touch in Input.touches){
				if(guiTexture.HitTest (touch.position)){
					StartNewGame();
				}
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();		
		}
	}
	
	void OnMouseUp(){
		StartNewGame();
	}
	
	void StartNewGame() {
		 // Shows the Loading texture before the scene change is requested.
		 GameObject
   		.Find("Loading")
   		.GetComponent<GUITexture>()
   		.enabled = true;
		
		Application.LoadLevel ("gamescene");
	}
}
