/*
 * Shows the bus door button only while every child bounds trigger holds the player. It is checked
 * again on each child's BoundsCollides message.
 */
using UnityEngine;

public class BusStopPlace : MonoBehaviour 
{
	public bool passengersEnterInBusStop;
	private GUIController guiCtrl;
	private BusStopBounds[] bounds;

	void Start ()
	{
		guiCtrl = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GUIController>();
		bounds = transform.GetComponentsInChildren<BusStopBounds>();
	}

	public void BoundsCollides()
	{
		int colls = 0;
		foreach(BusStopBounds bound in bounds)
		{
			if(bound.boundCollide)
				colls++;
		}
		// With no child bounds, 0 equals 0 and the button shows.
		if(colls == bounds.Length)
		{
			guiCtrl.ShowBtnBusOpenDoor(true);
		}
		else
		{
			guiCtrl.ShowBtnBusOpenDoor(false);
		}
	}
}
