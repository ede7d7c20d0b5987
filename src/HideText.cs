using UnityEngine;
using System;

public class HideText : MonoBehaviour {
	/// <summary>
	/// Set when the component is created, so the text is removed about 6 seconds after spawning.
	/// </summary>
	DateTime spawnTime = DateTime.Now;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if((DateTime.Now - spawnTime).TotalSeconds > 6) {
			Destroy(gameObject);	
		}
	}
}
