/*
 * Rotates the object from the mouse axes and clamps pitch, but not while a touch has just begun or
 * a single touch sits on the left third of the screen.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class IphoneMouseLook : MonoBehaviour {
	
	public enum RotationAxes {MouseXAndY = 0, MouseX = 1, MouseY = 2}
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;
	
	public float minimumX = -360F;
	public float maximumX = 360F;
	
	public float minimumY = -60F;
	public float maximumY = 60F;
	
	float rotationY = 0F;
	
	void Update ()
	{
		if(Input.touchCount > 0) {
			foreach (Touch touch in Input.touches){
				if(touch.phase==TouchPhase.Began){
					return;
				}
	               // A lone touch left of one third of the width leaves the view unchanged; on a
	               // 960-wide screen that means x below 320.
	               if(touch.position.x < Screen.width/3 && Input.touchCount == 1){
					return;
				}
			}
		}
		if (axes == RotationAxes.MouseXAndY)
		{
			float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
			
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			// Pitch accumulates in a field and stays between minimumY and maximumY; it is negated
			// when applied.
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX)
		{
			transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
		}
		else
		{
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}
	}
	
	void Start ()
	{
		// Keeps physics from rotating the body, so only this script turns it.
		if (rigidbody)
			rigidbody.freezeRotation = true;
	}
}
