/*
 * Waypoint trigger: the car entering a non-stop point advances navigation and disables this
 * collider.
 */
using UnityEngine;

public class NavPoint : MonoBehaviour {

	public bool isBusStop;

	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag.Equals("CarCollider")){
			if(!isBusStop){
				GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController>().SetNextNavigationPoint();
				GetComponent<BoxCollider>().enabled = false;
			}
		}
	}
}
