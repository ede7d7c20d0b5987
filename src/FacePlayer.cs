using UnityEngine;

public class FacePlayer : MonoBehaviour {	
	private Transform target;
	
	// Use this for initialization
	void Start () {		
		// Flattening z to almost zero makes the mesh a flat billboard.
		var mScale = gameObject.transform.localScale;       
        mScale.z = 0.00001f;
        gameObject.transform.localScale = mScale;
		target = GameObject.Find("Player").transform;
		
		GetComponent<MeshRenderer>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Beyond 100 units the object is left as it is and stays hidden until the player first
		// comes that close.
		if (Vector3.Distance(target.position, transform.position) > 100) {
			return;
		}
        gameObject.transform.rotation = GameObject.Find("Player").transform.rotation;
        
		var mScale = gameObject.transform.localScale;       
        // The negative y scale flips the quad so it is not drawn upside down after copying the
        // player's rotation.
        mScale.y = -Mathf.Abs(mScale.y);
        gameObject.transform.localScale = mScale;
		GetComponent<MeshRenderer>().enabled = true;
	}
}
