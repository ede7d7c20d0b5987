// Stand-in for the standard assets' first-person CharacterMotor, from its one caller: a switch and speed limits.
using UnityEngine;

public class CharacterMotor : MonoBehaviour {
	public CharacterMotorMovement movement = new();
}

public class CharacterMotorMovement {
	public float maxForwardSpeed, maxBackwardsSpeed, maxSidewaysSpeed;
}
