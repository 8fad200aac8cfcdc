/*
 * Runs one level of the bus route game. On Start it reads the selected level from PlayerPrefs,
 * activates that level's GameLevel, copies its time, stops and navigation points, and places the
 * player at the start point. Stops are visited in array order through busStopIndex, and the door
 * button either boards the stop's passengers or sends riders out. Passenger callbacks advance to
 * the next stop once per stop, guarded by the first-flags. After the last stop LevelComplete saves
 * a completion flag and shows ads, while losing, pausing and the menu buttons set Time.timeScale
 * and the audio pause.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {

	public float timeToWin;
	public GameObject[] busStop;
	public Passenger[] passengers;
	public Transform startPoint;
	public Transform[] navPoints;
	public GameObject door;
	public GameObject navigator;
	public GameObject[] levels;

	//privates
	private bool isPause = false;
	private bool isGameOver = false;
	private GameObject player;
	private GUIController guiCtrl;
	private GameObject curBusStop = null;
	private int busStopIndex = 0;
	/// <summary>
	/// Set by the first seated passenger of a stop so later ones don't advance again;
	/// SetNextBusStop clears it.
	/// </summary>
	private bool firstPassengerSeat = false;
	private bool firstPassengerExit = false;
	/// <summary>
	/// Copied from the current stop's BusStopPlace: true boards passengers, false unloads the
	/// riders held under the door.
	/// </summary>
	private bool passengersEnterInBusStop = false;
	private string loadingLevelName = "loading";
	private string menuLevelName = "menu";
	/// <summary>
	/// Stays 0 when no LevelSelected key exists; it also prefixes the completion key, e.g. level 2
	/// writes "2Complete".
	/// </summary>
	private int levelIndex;
	private int curNavPoint = 0;
	public GameObject curNavPointGO;

	void Awake(){
		guiCtrl = GetComponent<GUIController>();

		player = GameObject.FindGameObjectWithTag("Player");
	}

	// Use this for initialization
	void Start () {
		// Clears any near-zero timescale or audio pause left by a previous pause or loss.
		Time.timeScale = 1;
		AudioListener.pause = false;

		// Must run first: it fills busStop and navPoints, which SetNextBusStop reads.
		LoadLevel();

		SetNextBusStop();

		GetComponent<Timer>().SetTime(timeToWin);
	}

	public void OnBtnDoor(){
		if(passengersEnterInBusStop){
				foreach(Passenger passenger in passengers){
						passenger.GoToBus();
				}
		}else{
				// Each stop where passengers leave advances once, on the first PassengerExit.
				firstPassengerExit = false;
				foreach(Passenger passenger in passengers){
						passenger.GoToStreet();
				}
		}

		// Hides the door button and stops driving until PassengerSeat or PassengerExit restores
		// control.
		GetComponent<GUIController>().ShowBtnBusOpenDoor(false);
		player.SendMessage("CanControl",false);

	}

	public void SetNextNavigationPoint(){
		// Post-increment, so the first call targets navPoints[0] and the next navPoints[1].
		curNavPointGO = navPoints[curNavPoint++].gameObject;
		curNavPointGO.SetActive(true);
		navigator.GetComponent<Navigator>().SetTarget(curNavPointGO);
	}

	void SetNextBusStop(){
		if(busStop.Length>0){
			// The index equals Length only after the last stop, e.g. three stops end the level at
			// index 3.
			if(busStopIndex == busStop.Length){
				LevelComplete();

			}else{
				
				curBusStop = busStop[busStopIndex];
				curBusStop.SetActive(true);	

				BusStopPlace busStopPlace = curBusStop.GetComponentInChildren<BusStopPlace>();

				// Each stop takes the next nav point, so stop points and plain waypoints share one
				// ordered navPoints array.
				SetNextNavigationPoint();

				passengersEnterInBusStop = busStopPlace.passengersEnterInBusStop;

				if(passengersEnterInBusStop){

					// Riders parent themselves under the door when they board, which is where an
					// unloading stop finds them.
					passengers = curBusStop.GetComponentsInChildren<Passenger>();

				}else{
					passengers = door.GetComponentsInChildren<Passenger>();
				}
				firstPassengerSeat = false;
			}
			


		}
	}

	IEnumerator PassengerSeat(){
				if(!firstPassengerSeat){
						firstPassengerSeat = true;

						// Waits one second before hiding this stop and moving on.
						yield return new WaitForSeconds(1);

						curBusStop.SetActive(false);

						busStopIndex++;
						SetNextBusStop();

						player.SendMessage("CanControl",true);
				}else{
					yield return null;
				}
	}

	public void PassengerExit(){

				if(!firstPassengerExit){
						firstPassengerExit = true;
						curBusStop.SetActive(false);
						busStopIndex++;
						SetNextBusStop();
						player.SendMessage("CanControl",true);
				}
	}


	void LevelComplete(){
		isGameOver = true;
		guiCtrl.LevelComplete();
		navigator.SetActive(false);
		GetComponent<Timer>().StopTime();

		// Level.cs reads this key, e.g. "0Complete", to unlock the level that depends on it.
		PlayerPrefs.SetInt(levelIndex+"Complete",1);

		StartCoroutine("ShowMissionEndAds");
	}


	IEnumerator ShowMissionEndAds(){
		yield return new WaitForSeconds(1);
		if(AdsManager.Instance){
						AdsManager.Instance.ShowAds (Location.MissionEnd);
		}
	}

	public void PlayerLose(string message){
		Time.timeScale = 0.000000001f;
		AudioListener.pause = true;
		isGameOver = true;
		guiCtrl.PlayerLose(message);
		navigator.SetActive(false);
		GetComponent<Timer>().StopTime();

		StartCoroutine("ShowMissionEndAds");
	}


	// Update is called once per frame
	void Update () {

		// The end panels stay up: Escape no longer pauses once the level is won or lost.
		if (Input.GetKeyUp(KeyCode.Escape) && !isGameOver)
						SetPause();
		
}

	void SetPause(){
		isPause = !isPause;
		AudioListener.pause = isPause;
		guiCtrl.Pause(isPause);

		if(isPause){
			Time.timeScale = 0.000000001f;
		}else{
			Time.timeScale = 1;
		}
	}

	public void OnBtnRestart(){
		Time.timeScale = 1;
		AudioListener.pause = false;
		// Restart reloads through the loading scene rather than this scene directly.
		Application.LoadLevel(loadingLevelName);
	}
	
	public void OnBtnContinue(){
		SetPause();
	}

	public void OnBtnMenu(){
		Time.timeScale = 1;
		AudioListener.pause = false;
		Application.LoadLevel(menuLevelName);
	}

	public void OnBtnPause(){
		SetPause();
	}

	void LoadLevel(){
		if(PlayerPrefs.HasKey("LevelSelected"))
			levelIndex = PlayerPrefs.GetInt("LevelSelected");

		foreach(GameObject level in levels){
			// Only the selected level stays active; all others are hidden.
			if(level != levels[levelIndex]){
				level.SetActive(false);
			}else{
				level.SetActive(true);
			}
		}
		

		GameLevel gameLevel = levels[levelIndex].GetComponent<GameLevel>();

		timeToWin = gameLevel.timeToWin;
		busStop = gameLevel.busStop;
		navPoints = gameLevel.navPoints;
		startPoint = gameLevel.startPoint;

		foreach(GameObject bus in busStop){
			bus.SetActive(false);
		}

		// Only the first stop starts visible; SetNextBusStop shows each later one in turn.
		busStop[0].SetActive(true);

		foreach(Transform point in navPoints){
			point.gameObject.SetActive(false);
		}

		navPoints[0].gameObject.SetActive(true);

		player.transform.position = startPoint.position;
		player.transform.rotation = startPoint.rotation;
	}
}
