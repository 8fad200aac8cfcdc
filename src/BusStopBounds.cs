/*
 * Tracks whether a Player-tagged collider is inside this trigger and tells the parent on every
 * enter or exit.
 */
using UnityEngine;

public class BusStopBounds : MonoBehaviour
{
	public bool boundCollide;

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag.Equals("Player"))
		{
			boundCollide = true;
			transform.parent.SendMessage("BoundsCollides");
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag.Equals("Player"))
		{
			boundCollide = false;
			transform.parent.SendMessage("BoundsCollides");
		}
	}
}
