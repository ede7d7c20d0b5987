/*
 * Chases the Player, teleports to a random SpawnPoint when far away, and sets interference, static
 * sound and player speed from distance. Being in the main camera's view stops its movement for
 * that frame. The page count in PlayerPrefs is reset at start, and more than four pages raise its
 * speed.
 */
using UnityEngine;
using System;

public class Slenderman : MonoBehaviour {
	public AudioClip StaticSound;
	
	private Transform target;
	private float moveSpeed = 4f;
	
	private System.Random random = new System.Random();
	private DateTime lastTeleport = DateTime.Now;
	private DateTime spawnTime = DateTime.Now;
	
	private float seeRange = 50;
	
	private bool frozen;
	
	
	// Use this for initialization
	void Start () {
		Debug.Log("Here");
		
		PlayerPrefs.SetInt("numPages", 0);
		Teleport(120);
		
		target = GameObject.Find("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (PlayerPrefs.GetInt("numPages") > 4) {
			moveSpeed = 5;
		}
		
		Vector3 position = target.position;
		// Uses its own height so LookAt only turns it around the vertical axis.
		var targetPosition = new Vector3(position.x, transform.localPosition.y, position.z);
		transform.LookAt(targetPosition);
		
		
		// frozen is cleared at the end of Update, so being seen blocks movement only in that
		// frame.
		if (renderer.IsVisibleFrom(Camera.main)) {
			Debug.Log(DateTime.Now + " You can see slender man, going insane");
			frozen = true;
		}
		
		var distance = Vector3.Distance(position, transform.position);
		var playingTime = (DateTime.Now - spawnTime);
		// After the first minute, if it is farther than 60 units away, it teleports at most once
		// every 10 seconds.
		if (distance > 60 && playingTime.TotalMinutes > 1) {
			var sinceLastTele = DateTime.Now - lastTeleport;
			if (sinceLastTele.TotalSeconds > 10)
			{
				lastTeleport = DateTime.Now;
				Teleport(30);
			}
		}
		
		RaycastHit hit = new RaycastHit();
		// A hit within 1 unit ahead returns early and skips movement, interference and player
		// speed updates for this frame.
		if (Physics.Raycast(new Vector3(transform.position.x, 0.5f, transform.position.z), transform.TransformDirection(Vector3.forward), out hit, 1)) {
			return;	
		}
		
		var c = GameObject.Find("Interference").GetComponent<GUITexture>().color;		
		int playerSpeed = 5;
		// Within 5 units the player's motor and heartbeat are disabled, and it does not advance.
		if(distance <= 5) {
			if(!audio.isPlaying) {
				audio.PlayOneShot(StaticSound);
			}
			c.a = 0.25f;
			GameObject.Find("Interference").GetComponent<GUITexture>().color = c;
			GameObject.Find("Interference").GetComponent<GUITexture>().enabled = true;
			GameObject.Find("Player").GetComponent<CharacterMotor>().enabled = false;
			GameObject.Find("Player").GetComponent<HeartBeat>().enabled = false;
		} else {
			if(distance<10) {
				c.a = distance < 10 ? 0.16f : 0.08f;
				GameObject.Find("Interference").GetComponent<GUITexture>().color = c;
				GameObject.Find("Interference").GetComponent<GUITexture>().enabled = true;
				
				if(!audio.isPlaying) {
					audio.PlayOneShot(StaticSound);
				}
				playerSpeed = 2;
			} else {
				GameObject.Find("Interference").GetComponent<GUITexture>().enabled = false;
				audio.Stop();
			}
			
			var newPosition = new Vector3(position.x, transform.position.y, position.z) - transform.position;
     		newPosition.Normalize();      
     		var speed = moveSpeed * Time.deltaTime;		

     		if (!frozen) { GetComponent<CharacterController>().Move(transform.forward*speed); }
		}
		
		var motor = GameObject.Find("Player").GetComponent<CharacterMotor>();
		// Integer division halves the limits: speed 5 gives 2, and speed 2 gives 1.
		motor.movement.maxForwardSpeed = playerSpeed;
		motor.movement.maxBackwardsSpeed = playerSpeed/2;
		motor.movement.maxSidewaysSpeed = playerSpeed/2;
		
		frozen = false;
	}
	
	void Teleport(int distance) {
		GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
	  	// Ceil minus one maps the random value to an index; with 4 points, 0.6 gives ceil(2.4)=3,
	  	// which is index 2.
	  	int rnd = (int)Mathf.Ceil(UnityEngine.Random.value * spawnPoints.Length);
	   	rnd--;
		Debug.Log(rnd);

		Vector3 spawnPoint = spawnPoints[rnd].transform.position;
     	transform.position = new Vector3(spawnPoint.x, transform.position.y, spawnPoint.z);
	}
}
