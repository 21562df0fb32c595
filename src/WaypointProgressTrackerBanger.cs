using UnityEngine;

// Moves the car's target on to the next waypoint round the track once the car comes within reach of it.
public class WaypointProgressTrackerBanger : MonoBehaviour
{
	public Transform[] waypoints;
	public Transform target;
	public float reach = 5f;
	public int current;

	void Start()
	{
		target.position = waypoints[current].position;
	}

	void Update()
	{
		Vector3 offset = waypoints[current].position - transform.position;
		offset.y = 0;
		if (offset.magnitude < reach)
		{
			current = (current + 1) % waypoints.Length;
			target.position = waypoints[current].position;
		}
	}
}
