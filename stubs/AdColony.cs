// Stand-in for the AdColony SDK: there is no network, so a zone given to Configure has a video
// available, and showing one prints a line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AdColony {
	public static Action<bool, string, int> OnV4VCResult;
	internal static readonly List<string> zones = new List<string>();

	public static void Configure(string appVersion, string appId, string[] zoneIds) {
		zones.AddRange(zoneIds.Where(z => !string.IsNullOrEmpty(z)));
	}

	public static bool IsVideoAvailable(string zoneId) {
		return zones.Contains(zoneId);
	}

	public static void ShowVideoAd(string zoneId) {
		Debug.Log("AdColony: video in zone " + zoneId);
	}
}
