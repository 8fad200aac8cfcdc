using UnityEngine;

public class WaterCollider : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		// Any "Player"-tagged object entering the water loses the level.
		if(other.gameObject.tag.Equals("Player")){
			GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController>().PlayerLose("You Drowned !");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
