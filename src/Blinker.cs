/*
 * Pulses a UI element's x and y scale, adding 0 to 0.125 over a one-second cycle.
 */
using UnityEngine;

public class Blinker : MonoBehaviour
{
	RectTransform myTransform;
	Vector3 initScale;

	void Start ()
	{
		myTransform = GetComponent<RectTransform>();
		initScale = myTransform.localScale;
	}
	
	void Update ()
	{
		float diff = Mathf.PingPong(Time.time * 0.25f, 0.125f);
		myTransform.localScale = new Vector3(initScale.x + diff, initScale.y + diff, 1 );
	}
}
