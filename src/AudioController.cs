using UnityEngine;

// The engine note: its pitch rises with the car's speed.
public class AudioController : MonoBehaviour
{
	public AudioSource engineSound;
	public float minPitch = 0.5f;
	public float pitchPerSpeed = 0.05f;

	void Update()
	{
		engineSound.pitch = minPitch + GetComponent<Rigidbody>().velocity.magnitude * pitchPerSpeed;
	}
}
