/*
 * Shows a flattened, mirrored mesh that copies the Player's rotation, hidden until the Player
 * first comes within 100 units.
 */
using UnityEngine;

public class FacePlayer : MonoBehaviour {	
	private Transform target;
	
	// Use this for initialization
	void Start () {		
		var scale = gameObject.transform.localScale;       
        scale.z = 0.00001f;
        gameObject.transform.localScale = scale;
		target = GameObject.Find("Player").transform;
		
		GetComponent<MeshRenderer>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Beyond 100 units nothing changes, so the renderer disabled in Start stays off until the
		// Player first approaches.
		if (Vector3.Distance(target.position, transform.position) > 100) {
			return;
		}
        gameObject.transform.rotation = target.rotation;
        
		var scale = gameObject.transform.localScale;       
        scale.y = -Mathf.Abs(scale.y);
        gameObject.transform.localScale = scale;
		GetComponent<MeshRenderer>().enabled = true;
	}
}
