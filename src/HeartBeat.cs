/*
 * Plays a heartbeat whose interval shortens as this object nears the Slenderman object.
 */
using UnityEngine;
using System;

public class HeartBeat : MonoBehaviour {
	private DateTime lastHeartBeat = DateTime.Now;
	
	public AudioClip HeartBeatSound;
	public AudioClip Thunder;
	
	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
	void Update () {
		// If no Slenderman object exists, Find returns null and the caught exception silently
		// skips the beat.
		try {			
			if ((DateTime.Now - lastHeartBeat).TotalMilliseconds > GetDuration()) {
				lastHeartBeat = DateTime.Now;
				audio.PlayOneShot(HeartBeatSound);
			}
		} catch (NullReferenceException) {}
	}
	
	private int GetDuration() {
		var distance = Vector3.Distance(transform.position, GameObject.Find("Slenderman").transform.position);
		// For example, 30 units gives 1000 ms, and exactly 40 gives 1500.
		if (distance > 40) { return 2000; }
		if (distance < 20) { return 500; }
		if (distance < 40) { return 1000; }
		return 1500;
	}
}
