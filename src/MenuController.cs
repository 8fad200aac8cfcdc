/*
 * Main menu handlers: scene loads for play and exit, an ad for more games, and external links.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {

	public string bundleIdentifier;
	public string urlVK;
	public string urlFB;

	string nextLevelName = "selectLevel";

	public void OnPlayBtn(){
		Application.LoadLevel(nextLevelName);
	}

	public void OnMoreBtn(){
		AdsManager.Instance.ShowAds(Location.MoreGames);
	}

	public void OnRateBtn(){
		string url = "https://play.google.com/store/apps/details?id="+bundleIdentifier;


		// The URL is built first but opened only when bundleIdentifier is non-empty; otherwise the
		// call just logs.
		if(!bundleIdentifier.Equals(string.Empty)){
			Application.OpenURL(url);
		}else{
			Debug.Log("Google Play Game Link not defined");
		}
	}

	public void OnExitBtn(){
		Application.LoadLevel("ads");
	}

	public void OnBtnJoinVK(){
		Application.OpenURL(urlVK);
	}

	public void OnBtnJoinFB(){
		Application.OpenURL(urlFB);
	}
}
