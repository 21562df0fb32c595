using UnityEngine;

// The player's car: drives its front wheels from the player's input until it has finished.
[RequireComponent(typeof (Rigidbody))]
public class CarController : MonoBehaviour
{
	public WheelCollider frontLeftWheel;
	public WheelCollider frontRightWheel;
	public float engineTorque = 600.0f;
	public float steeringSensitivity = 20.0f;
	public bool finished;

	void FixedUpdate()
	{
		// once finished the player's input is no longer read and the throttle is closed
		float verticalInput = finished ? 0 : Input.GetAxis("Vertical");
		float horizontalInput = finished ? 0 : Input.GetAxis("Horizontal");
		frontLeftWheel.motorTorque = engineTorque * verticalInput;
		frontRightWheel.motorTorque = engineTorque * verticalInput;
		frontLeftWheel.steerAngle = steeringSensitivity * horizontalInput;
		frontRightWheel.steerAngle = steeringSensitivity * horizontalInput;
	}
}
