using UnityEngine;
using System.Collections;

/// <summary>
/// Walks from its start to the bus door when boarding, or from the door to finish when leaving,
/// then reports to the "MAIN" object.
/// </summary>
public class Passenger : MonoBehaviour {

	public GameObject door;
	public GameObject finish;
	public Animation anim;
	public bool goToBus;
	public bool goToStreet;
	public bool turning;

	private Vector3 targetCalc;
	private Vector3 start ;

	// Defines the startTime and journeyLenght variables
	private float startTime ;
	private float journeyLength;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animation>();
		anim.Play("wait");

		// start is recorded once, so boarding always begins from the spawn position.
		start = transform.position;
	}

	public void GoToBus(){
		goToBus = true;

		//ready to start moving
		startTime = Time.time ;
		// Walking speed is 2 units per second, so a 6 unit path takes 3 seconds.
		journeyLength = Vector3.Distance(start, door.transform.position) ;

		anim.Play();

		// A trigger collider no longer blocks or pushes physically while the passenger walks.
		GetComponent<BoxCollider>().isTrigger = true;
	}

	public void GoToStreet(){
		// A passenger with no finish stays on board and never reports an exit.
		if(finish){

			goToStreet = true;
			
			//ready to start moving
			startTime = Time.time ;
			gameObject.SetActive(true);
			journeyLength = Vector3.Distance(door.transform.position, finish.transform.position) ;
			
			anim.Play();
		}
	}

	// Update is called once per frame
	void Update () {

		if(goToBus){
			
			
			targetCalc = door.transform.position;

			Vector3 targetDir = targetCalc - start;
			float step = 7 * Time.deltaTime;
			Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);
			transform.rotation = Quaternion.LookRotation(newDir);
			
			// Calculate distance covered based on how long this has been moving.
			float distCovered = (Time.time - startTime) * 2;
			
			// Calculates the fraction of the total distance this portion of movement covers
			float fracJourney = distCovered / journeyLength;
			
			transform.position = Vector3.Lerp(start,targetCalc, fracJourney);
			
			
			// Lerp clamps the fraction, so the passenger stays at the door on the frame it passes
			// 1.
			if(fracJourney >= 1)
			{
				goToBus = false;
				// Parented to the door so it rides with the bus until it is deactivated two
				// seconds later.
				transform.SetParent(door.transform);

				GameObject.FindGameObjectWithTag("MAIN").SendMessage("PassengerSeat");
				StartCoroutine("DeactivatePassenger");
			}

		}else if(goToStreet){
			
			targetCalc = finish.transform.position;
			
			Vector3 targetDir = targetCalc - door.transform.position;
			float step = 7 * Time.deltaTime;
			Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);
			transform.rotation = Quaternion.LookRotation(newDir);
			
			// Calculate distance covered based on how long this has been moving.
			float distCovered = (Time.time - startTime) * 2;
			
			// Calculates the fraction of the total distance this portion of movement covers
			float fracJourney = distCovered / journeyLength;
			
			// Lerps from the door's current position, so the path follows the bus if it moves.
			transform.position = Vector3.Lerp(door.transform.position,targetCalc, fracJourney);
			
			
			if(fracJourney >= 1)
			{

				goToStreet = false;
				turning = true;



				anim.Play("wait");

				transform.SetParent(finish.transform);

			}

		}else if(turning){

			targetCalc = door.transform.position;
			
			Vector3 targetDir = targetCalc - finish.transform.position;
			float step = 7 * Time.deltaTime;
			Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);
			transform.rotation = Quaternion.LookRotation(newDir);
			

			// Started again on every turning frame, so PassengerExit arrives many times.
			// GameController acts on the first only.
			StartCoroutine("StopTurning");

		}
	}

	IEnumerator DeactivatePassenger(){
		yield return new WaitForSeconds(2);
		gameObject.SetActive(false);
	}

	IEnumerator StopTurning(){
		yield return new WaitForSeconds(1);
		turning = false;

		GameObject.FindGameObjectWithTag("MAIN").SendMessage("PassengerExit");
	}
}
