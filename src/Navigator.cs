/*
 * Turns this arrow each physics step toward the position last passed to SetTarget.
 */
using UnityEngine;

public class Navigator : MonoBehaviour {

	public GameObject target;

	private Transform myTransform;
	private Vector3 targetCalc;

	void Start () {

	myTransform = transform;
	}


	public void SetTarget(GameObject _target){
		targetCalc = _target.transform.position;
	}

	void FixedUpdate () {
		Vector3 targetDir = targetCalc - myTransform.position;
		// Turns at most 7 radians per second, e.g. 0.14 rad per 0.02 s step.
		float step = 7 * Time.deltaTime;
		Vector3 newDir = Vector3.RotateTowards(myTransform.forward, targetDir, step, 0.0f);
		myTransform.rotation = Quaternion.LookRotation(newDir);

	}
}
