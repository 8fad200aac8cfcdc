/*
 * Loads the game scene after waitForAds seconds unless WaitAds(true) cancels it; WaitAds(false)
 * loads at once.
 */
using UnityEngine;

public class LoadingSceneController : MonoBehaviour {

	public string gameLevelName;
	public float waitForAds = 5;
	// Use this for initialization
	void Start () {
		Invoke("LoadGame",waitForAds);
	}

	void LoadGame(){
		Application.LoadLevel(gameLevelName);
	}

	public void WaitAds(bool wait){
		if(wait){
			CancelInvoke("LoadGame");
		}else{
			LoadGame();
		}
	}

	public void WaitAds(float delay){
		Invoke("LoadGame",delay);
	}
}
