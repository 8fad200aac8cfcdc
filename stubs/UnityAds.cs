// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): there is no network, so an ad is
// ready once Initialize has a game id, and showing one prints a line.
namespace UnityEngine.Advertisements {

public static class Advertisement {
	internal static string gameId;

	public static void Initialize(string appId) {
		gameId = appId;
	}

	public static bool IsReady() {
		return gameId != null;
	}

	public static void Show() {
		Debug.Log("Unity Ads: video in the default zone");
	}
}

}
