/*
 * Spins the object and bobs it between its start height and one unit below, only while its
 * renderer is enabled.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	public float speed;
	public Vector3 direction = Vector3.right ;

	Transform  myTrans ;
	MeshRenderer mr;
	Vector3 pos1,pos2;


	// Use this for initialization
	void Start () {
		myTrans		= this.transform ;
		mr			= myTrans.GetComponent<MeshRenderer>();

		var pos		= myTrans.position;

		pos1		= pos;
		pos1.y		= pos.y - 1;
		pos2		= pos;
		


	}
	
	// Update is called once per frame
	void Update () {
		if(mr.enabled)
		{
			myTrans.Rotate(direction, Time.deltaTime * speed);

			// PingPong runs 0 to 1 and back; at speed 50 the argument grows 1 per second, so one
			// full bob takes two seconds.
			myTrans.position	= Vector3.Lerp(pos1,pos2,Mathf.PingPong(speed * Time.time * 0.02f,1));
		}
	}

	/// <summary>
	/// Unity calls these on visibility changes, so Update runs only while a camera sees the object.
	/// </summary>
	void OnBecameVisible(){
		this.enabled = true;
		
	}
	
	void OnBecameInvisible(){
		this.enabled = false;
		
	}

}
