using UnityEngine;

public class ScrollCameraScript : MonoBehaviour {
	
	public Camera mainCamera;
	public float speed = 0.1f;	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {		
		if( Input.touchCount == 1 ) {
			Touch touch = Input.GetTouch(0);
			if( touch.phase == TouchPhase.Moved ) {
				Vector2 deltaPosition = touch.deltaPosition;
				// Moves the camera's parent, so the camera must have one. Negative deltas make the
				// view follow the finger.
				mainCamera.transform.parent.Translate(-deltaPosition.x * speed, -deltaPosition.y * speed, 0);
			}
		}
	}
}
