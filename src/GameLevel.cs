using UnityEngine;

/// <summary>
/// Per-level data that GameController.LoadLevel copies out. It holds no logic.
/// </summary>
public class GameLevel : MonoBehaviour {

	public float timeToWin;
	public GameObject[] busStop;
	public Transform startPoint;
	public Transform[] navPoints;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}
}
