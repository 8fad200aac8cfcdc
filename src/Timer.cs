using UnityEngine;

public class Timer : MonoBehaviour {

	private float timeToWin;
	private bool stopTime = false;

	public string timeFormat = "00.00";
	private bool blinking = false;

	GUIController guiCtrl;
	GameController gameCtrl;

	void Awake(){
		guiCtrl = GetComponent<GUIController>();
		gameCtrl = GetComponent<GameController>();
	}

	public void SetTime( float _time){
		timeToWin = _time;
	}

	public void StopTime(){
		stopTime = true;
	}
	
	//seems to be recommended to display timers through
	//update instead of FixedUpdate 
	//(FixedUpdate can have some problems with performance)
	void Update () {
		
		
		if (!stopTime) 
		{	
			timeToWin -= Time.deltaTime;
	
			// With 75.3 seconds left, minutes is "01" and seconds is "15".
			string minutes = Mathf.Floor(timeToWin/60).ToString("00");
			
			string seconds = Mathf.Floor(timeToWin%60).ToString("00");

			// Ends at half a second left, when the display already reads "00:00".
			if(timeToWin <= 0.5f){
				StopTime();

				gameCtrl.PlayerLose("Time Is Out");
			}
			// Under 10 seconds the GUI shows the time blinking.
			if(timeToWin >= 10){
				blinking = false;
						
			}else{
				blinking = true;
			}
			guiCtrl.ShowTime(minutes+":"+seconds,blinking);
		}
	}

}
