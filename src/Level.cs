/*
 * A level-select button. A locked level unlocks when PlayerPrefs holds 1 under the opening level's
 * "index + Complete" key, the child named Lock shows only while locked, and presses are forwarded
 * to the MAIN object.
 */
using UnityEngine;

public class Level : MonoBehaviour {
	public int levelIndex;
	public bool isLocked;
	public int openingLeveIndex;

	// Use this for initialization
	void Start () {
		if(isLocked){
					int complete = 0;
					if(PlayerPrefs.HasKey(openingLeveIndex+"Complete")){
							complete = PlayerPrefs.GetInt(openingLeveIndex+"Complete");
					}
					if(complete == 1){
							isLocked = false;
					}else{
							isLocked = true;
					}

		}


		//manage locker
		foreach (Transform child in transform) {
						if(child.gameObject.name == "Lock"){
								child.gameObject.SetActive(isLocked);
						}
	
		}

		//manage button
		GetComponent<UnityEngine.UI.Button>().interactable = !isLocked;
	}

	public void OnBtnLevel(){
		GameObject.FindGameObjectWithTag("MAIN").SendMessage("OnBtnLevelPressed",this);
	}
}
