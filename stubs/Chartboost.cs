// Stand-in for the Chartboost SDK's main class, CBLocation and CBImpressionError (namespace
// ChartboostSDK): there is no network, so an interstitial displays and closes at once, and each
// shown ad prints a line.
using System;
using UnityEngine;

namespace ChartboostSDK {

public class CBLocation {
	public static readonly CBLocation Default = new CBLocation("Default");
	public static readonly CBLocation MainMenu = new CBLocation("Main Menu");
	readonly string name;

	CBLocation(string name) {
		this.name = name;
	}

	public override string ToString() {
		return name;
	}
}

public enum CBImpressionError {
	NoAdFound
}

public static class Chartboost {
	public static event Action<CBLocation> didCloseInterstitial, didDisplayInterstitial, didClickInterstitial;
	public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
	public static event Action<CBLocation, int> didCompleteRewardedVideo;

	/// <summary>Set only by a test's own call: interstitials then fail to load.</summary>
	public static bool interstitialsFail;

	public static void cacheMoreApps(CBLocation location) {
	}

	public static void showInterstitial(CBLocation location) {
		if(interstitialsFail) {
			didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
			return;
		}
		Debug.Log("Chartboost: interstitial at " + location);
		didDisplayInterstitial?.Invoke(location);
		didCloseInterstitial?.Invoke(location);
	}

	public static void showMoreApps(CBLocation location) {
		Debug.Log("Chartboost: more apps at " + location);
	}
}

}
