using UnityEngine;

/// <summary>
/// Drives the "Player" bus from the "Vertical" and "Horizontal" axes. GameController sends
/// CanControl to switch driving off while the door is open and on again after.
/// </summary>
public class BusController : MonoBehaviour {

	public float speed = 10;
	public float turnSpeed = 90;

	private bool canControl = true;

	public void CanControl(bool can){
		canControl = can;
	}

	// Update is called once per frame
	void Update () {
		if(canControl){
			transform.Rotate(Vector3.up, Input.GetAxis("Horizontal") * turnSpeed * Time.deltaTime);
			transform.position = transform.position + transform.forward * (Input.GetAxis("Vertical") * speed * Time.deltaTime);
		}
	}
}
