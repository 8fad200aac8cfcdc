using UnityEngine;

/// <summary>
/// Level select. The pressed button slides to (0,30,0) and grows, then the game scene loads. The
/// chosen index is saved for GameController.
/// </summary>
public class SelectLevelController : MonoBehaviour {

	public string gameSceneName;

	public GameObject loadingLbl;
	public GameObject selectLevelLbl;
	public GameObject GUICanvas;

	Level[] buttons;

	public float speed = 100.0f; // the speed the object should move at
	
	Vector3 start;
	Vector3 end = Vector3.zero;

	bool isMoving;
	bool isScaling;
	
	// Defines the startTime and journeyLenght variables
	private float startTime ;
	private float journeyLength;

	Level pressedButton;
	Transform pressedButtonTransform;

	// Use this for initialization
	void Start () {
		buttons = GUICanvas.GetComponentsInChildren<Level>();

		// Target local position for the pressed button.
		end = new Vector3(0,30,0);
	}


	// Update is called once per frame
	void Update () {
		if(isMoving){
			// Calculate distance covered based on how long this has been moving.
			float distCovered = (Time.time - startTime) * speed;
			
			// Calculates the fraction of the total distance this portion of movement covers
			float fracJourney = distCovered / journeyLength;
			
			pressedButtonTransform.localPosition = Vector3.Lerp(start,end, fracJourney);
			
			// Lerp clamps at a fraction of 1, so exact equality is reached on arrival.
			if(pressedButtonTransform.localPosition == end){
				isMoving = false;
				isScaling = true;

				loadingLbl.SetActive(true);
				selectLevelLbl.SetActive(false);

			}


		}

		if(isScaling){
			pressedButtonTransform.localScale = Vector3.Lerp(pressedButtonTransform.localScale, new Vector3(2,2,1), Time.deltaTime);
			// Runs on every scaling frame. The earliest scheduled call loads the scene after one
			// second.
			Invoke("LoadGame",1);

		}
	
	}

	void OnBtnLevelPressed(Level _pressedButton){
		pressedButton = _pressedButton;
		pressedButtonTransform = pressedButton.transform;

		foreach(Level lBtn in buttons){
			if(pressedButton != lBtn){
				lBtn.gameObject.SetActive(false);
			}
		}

		start = pressedButtonTransform.localPosition;
		startTime = Time.time;
		journeyLength = Vector3.Distance(start, end);
		isMoving = true;

		// GameController.LoadLevel reads this key in the next scene.
		PlayerPrefs.SetInt("LevelSelected",pressedButton.levelIndex);
	}

	void LoadGame(){
		Application.LoadLevel(gameSceneName);
	}
}
