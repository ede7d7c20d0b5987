/*
 * Locks the cursor; a back button or Escape loads the main menu.
 */
using UnityEngine;

public class HUD : MonoBehaviour {

	void OnGUI () {		
        Screen.lockCursor = true;
		
		if(GUI.Button (new Rect(10, 10, 80, 80), "<<") || Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel("mainmenu");
		}		
	}
}
