/*
 * A collectible: when the Player enters its trigger, it increments the page count, shows a message
 * and removes itself.
 */
using UnityEngine;

public class Page : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	 void OnTriggerEnter(Collider other) {
		if (other.gameObject.name == "Player") {
			// The count lives in PlayerPrefs under numPages, which Slenderman resets to 0 at
			// start.
			int numPages = PlayerPrefs.GetInt ("numPages");
			numPages = numPages + 1;
			PlayerPrefs.SetInt("numPages", numPages);
			
			GameObject insertObj = (GameObject)Resources.Load("GotPage");
			insertObj.GetComponent<GUIText>().text = "You found a tape (" + PlayerPrefs.GetInt("numPages") + "/8)";
			GameObject shownObj = (GameObject)Instantiate(insertObj);
			
			Destroy (gameObject);
			
			
			// The eighth page replaces the message and destroys the Slenderman object.
			if (numPages == 8) {
				shownObj.GetComponent<GUIText>().text = "Slenderman retreats from your mind";
						
				DestroyObject(GameObject.Find("Slenderman"));
				
			}
		}
	}
}
