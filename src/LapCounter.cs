using UnityEngine;

// Counts the laps of the player's car: one more each time it enters the finish line.
public class LapCounter : MonoBehaviour
{
	public int lap;

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Finish"))
		{
			lap++;
		}
	}
}
