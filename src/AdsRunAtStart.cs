/*
 * On start, requests ads for this location if a manager exists.
 */
using UnityEngine;

public class AdsRunAtStart : MonoBehaviour
{
	public Location loc;
	
	void Start () {
		if(AdsManager.Instance)
			AdsManager.Instance.ShowAds(loc);
	}
}
