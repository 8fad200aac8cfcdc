/*
 * Switches HUD panels. At start it hides the door button, and on pause it swaps controls for the
 * pause panel. On level completion or loss it hides the controls, buttons and timer before showing
 * the result panel, with a message on loss. ShowTime updates the timer text and can pulse its
 * scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIController : MonoBehaviour
{
	public GameObject carControls;
	public GameObject btnBusOpenDoor;
	public GameObject btnPause;
	public GameObject pauseGUI;
	public GameObject levelCompletedGUI;
	public GameObject playerLoseGUI;
	public GameObject playerLoseMsg;
	public GameObject time;
	Vector3 timeInitScale;

	void Start ()
	{
		ShowBtnBusOpenDoor(false);
		// Saved base scale for blinking. Start must run before ShowTime is called with blinking.
		timeInitScale = time.GetComponent<RectTransform>().localScale;
	}


	public void ShowBtnBusOpenDoor(bool show)
	{
		btnBusOpenDoor.SetActive(show);
	}

	public void Pause(bool pause)
	{
		carControls.SetActive(!pause);
		btnPause.SetActive(!pause);
		time.SetActive(!pause);
		pauseGUI.SetActive(pause);
	}

	public void LevelComplete()
	{
		carControls.SetActive(false);
		btnBusOpenDoor.SetActive(false);
		btnPause.SetActive(false);
		levelCompletedGUI.SetActive(true);
		time.SetActive(false);
	}
	public void PlayerLose(string message)
	{
		carControls.SetActive(false);
		btnBusOpenDoor.SetActive(false);
		btnPause.SetActive(false);
		playerLoseGUI.SetActive(true);
		playerLoseMsg.GetComponent<Text>().text = message;
		time.SetActive(false);
	}

	public void ShowTime(string _time, bool blinking)
	{
		time.GetComponent<Text>().text = _time;

		if(blinking)
		{
			// Adds 0 to 0.25 to the saved scale, completing one cycle each second, but only on
			// calls with blinking true.
			float diff = Mathf.PingPong(Time.time * 0.5f, 0.25f);
			time.GetComponent<RectTransform>().localScale = new Vector3(timeInitScale.x + diff, timeInitScale.y + diff, 1 );
		}
	}

	public void HideTimer()
	{
		time.SetActive(false);
	}
}
