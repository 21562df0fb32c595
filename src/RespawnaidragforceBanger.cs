using UnityEngine;

// Puts a stuck computer car back on the track at its target.
public class RespawnaidragforceBanger : MonoBehaviour
{
	public float crawlspeed = 1f;
	public float respawntime = 5f;
	public float stucktime;

	void Update()
	{
		Rigidbody body = GetComponent<Rigidbody>();
		if (body.velocity.magnitude < crawlspeed)
		{
			stucktime += Time.deltaTime;
		}
		else
		{
			stucktime = 0;
		}

		if (stucktime > respawntime)
		{
			transform.position = GetComponent<AiCarControllerBangerLessParameters>().target.position;
			body.velocity = Vector3.zero;
			stucktime = 0;
		}
	}
}
