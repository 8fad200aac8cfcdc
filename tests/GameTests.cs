/*
 * Drives the game through its console host: each test redirects standard output, starts the
 * program, feeds it text commands (waits, clicks, drives, key presses), then checks printed scene
 * lines and live engine objects. Play returns only the last printed line, while many assertions
 * search the whole accumulated output so that earlier events stay visible. The static lookups
 * re-query the scene on every read, because scene loads replace the bus and the controller.
 */
using System;
using System.IO;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine and the ad SDKs keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as example/ does and plays it with the start's commands; a test reads
/// what the start prints and the objects that the scenes hold.
/// </summary>
public class GameTests {
	/// <summary>
	/// xUnit builds a new instance per test, so every test starts with an empty writer.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public GameTests() {
		// Redirecting before Program.Start captures the start's own output, such as the first logo
		// scene line.
		Console.SetOut(output);
		Program.Start();
	}

	/// <summary>Runs the commands and returns the last line printed.</summary>
	string Play(params string[] commands) {
		foreach(string command in commands)
			Program.Command(command);
		// TrimEnd drops the trailing newline so Split does not end on an empty element; for
		// "a\nb\n" the result is "b".
		return output.ToString().TrimEnd().Split('\n').Last();
	}

	/// <summary>From the logo through the menu and level select to the game's first frames.</summary>
	string ToGame(int level) {
		// The logo hands over to the menu by 6.8 s (0.5 + 4.8 + 1.5 in the logo test), and the
		// level reaches the game scene by 7.2 s after its click (2.1 + 4.8 + 0.3 in the loading
		// test), so 7 and 8 clear both.
		return Play("wait 7", "click play", "click level" + level, "wait 8");
	}

	static Vector3 Bus { get { return GameObject.FindGameObjectWithTag("Player").transform.position; } }

	static GameController Game { get { return Object.FindObjectOfType<GameController>(); } }

	// 1
	[Fact]
	public void StartUpKeepsOneAdsManagerSetsUpItsAdsAndLoadsTheLogo() {
		// Kept so the reload below can show that no second manager appears.
		AdsManager first = AdsManager.Instance;
		Assert.True(AdColony.IsVideoAvailable("zone-sample"));
		Assert.True(Advertisement.IsReady());
		Assert.Equal("logo", Engine.scene);

		Engine.Load("start");
		Play("wait 0.1");
		// Single throws if a duplicate manager survived reloading the start scene.
		Assert.Same(first, Object.FindObjectsOfType<AdsManager>().Single());
		Assert.Same(first, AdsManager.Instance);
	}

	// 2
	[Fact]
	public void LogoFadesInThenOutAndLoadsTheMenu() {
		Image logo = Object.FindObjectOfType<Image>();
		Play("wait 0.5");
		// At 0.5 s the logo is partway through fading in; at 5.3 s it is partway through fading
		// out and the scene is still logo; by 6.8 s the menu is loaded.
		Assert.InRange(logo.color.a, 0.1f, 0.9f);
		Assert.StartsWith("scene logo", Play("wait 4.8"));
		Assert.InRange(logo.color.a, 0.1f, 0.9f);
		Assert.StartsWith("scene menu", Play("wait 1.5"));
	}

	// 3, and Quit waiting 2.1 s on Google Play
	[Fact]
	public void MenuButtonsOpenTheirPagesAndExitQuitsAfterTheQuitAd() {
		Play("wait 7", "click more", "click rate", "click vk", "click fb");
		// The buttons' effects are searched in the whole output because Play returns only the last
		// line.
		Assert.Contains("Chartboost: more apps at Default", output.ToString());
		Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.example.bus", output.ToString());
		Assert.Contains("Open URL: https://vk.com/example", output.ToString());
		Assert.Contains("Open URL: https://www.facebook.com/example", output.ToString());

		Play("wait 5", "click exit");
		// Carriage returns are stripped so the two-line expectation matches either newline
		// convention; the ads scene follows the video at once, and quitting comes between 2 and
		// 2.2 s later.
		Assert.Contains("Unity Ads: video in the default zone\nscene ads", output.ToString().Replace("\r", ""));
		Assert.StartsWith("scene ads", Play("wait 2"));
		Assert.Equal("quit", Play("wait 0.2"));
	}

	[Fact]
	public void RateWithNoBundleIdentifierOpensNothing() {
		Play("wait 7");
		// Set after the menu has loaded, so rate finds no identifier and opens no URL.
		Object.FindObjectOfType<MenuController>().bundleIdentifier = "";
		Play("click rate");
		Assert.Contains("Google Play Game Link not defined", output.ToString());
		Assert.DoesNotContain("Open URL", output.ToString());
	}

	// 4
	[Fact]
	public void PressedLevelHidesTheOthersSlidesGrowsSavesAndLoads() {
		// Key 0 belongs to level1, and completing it unlocks level2, as the locked-level test
		// shows with the value 0.
		PlayerPrefs.SetInt("0Complete", 1);
		Assert.EndsWith("[level1] [level2] select \"Select a level\"", Play("wait 7", "click play"));
		Transform pressed = GameObject.Find("level2").transform;

		// Right after the click only the pressed button is listed; by 1.1 s it has slid to (0, 30,
		// 0), grown, saved its zero-based index 1 and switched to loading text, and the loading
		// scene follows by 2.1 s.
		Assert.Equal("scene selectLevel | [level2] select \"Select a level\"", Play("click level2"));
		Assert.Equal("scene selectLevel | [level2] loading \"Loading...\"", Play("wait 1.1"));
		Assert.True(pressed.localPosition == new Vector3(0, 30, 0));
		Assert.True(pressed.localScale.x > 1);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelSelected"));
		Assert.StartsWith("scene loading", Play("wait 1"));
	}

	[Fact]
	public void LockedLevelStaysLockedAndIgnoresClicksUnlessItsLevelIsComplete() {
		PlayerPrefs.SetInt("0Complete", 0);
		// Lock state is read when the select scene is built, so the preference must be set before
		// clicking play.
		Assert.EndsWith("[level1] [level2 locked] (Lock) select \"Select a level\"", Play("wait 7", "click play"));
		Assert.Equal("no button level2 to click", Play("click level2"));
	}

	// 5
	[Fact]
	public void LoadingLoadsTheGameAfterItsWait() {
		// Loading starts about 2 s after the click and lasts past 4.8 s but not 5.1 s: still
		// loading at 6.9 s, the game scene by 7.2 s.
		Assert.StartsWith("scene loading", Play("wait 7", "click play", "click level1", "wait 2.1"));
		Assert.StartsWith("scene loading", Play("wait 4.8"));
		Assert.StartsWith("scene game", Play("wait 0.3"));
	}

	[Fact]
	public void InterstitialInTheLoadingSceneHoldsTheLoadAndItsClosingLoadsAtOnce() {
		// With the extra 5 s on the menu an interstitial shows, and the game scene is reached at
		// 2.1 s instead of the usual 7.2 s.
		Play("wait 7", "click play", "wait 5", "click level1", "wait 2.1");
		Assert.Contains("Chartboost: interstitial at Default", output.ToString());
		Assert.Equal("game", Engine.scene);
	}

	// 6
	[Fact]
	public void LevelSetUpActivatesTheSavedLevelAndPutsTheBusAtItsStart() {
		PlayerPrefs.SetInt("0Complete", 1);
		// Level 2 has a 59-second timer; only the saved level is active, with the bus at z 5 and
		// both the stop and the point at z 25.
		Assert.Contains("time \"00:59\"", ToGame(2));
		Assert.Null(GameObject.Find("level1"));
		Assert.True(Bus == new Vector3(0, 0, 5));
		Assert.Equal(25, Object.FindObjectOfType<BusStopPlace>().transform.position.z);
		Assert.Equal(25, Object.FindObjectsOfType<NavPoint>().Single().transform.position.z);
	}

	// 7
	[Fact]
	public void BusDrivesTheArrowTurnsToThePointAndAWaypointMovesItOn() {
		ToGame(1);
		Assert.Single(Object.FindObjectsOfType<BusStopPlace>());
		Assert.Single(Object.FindObjectsOfType<NavPoint>());
		Play("drive 1 right");
		// Steering right for 1 s pushes x and z past 5; the arrow's heading must match the
		// direction to the point at z 20 within 0.1 radians.
		Vector3 arrow = GameObject.Find("navigator").transform.forward, toPoint = new Vector3(0, 0, 20) - Bus;
		Assert.True(Bus.x > 5 && Bus.z > 5);
		Assert.True(Math.Abs(Math.Atan2(arrow.x, arrow.z) - Math.Atan2(toPoint.x, toPoint.z)) < 0.1);

		// A second start in the same test gives a fresh run; 2.1 s of straight driving passes the
		// first point, so the current point moves to z 40.
		Program.Start();
		ToGame(1);
		Play("drive 2.1");
		Assert.Equal(40, Game.curNavPointGO.transform.position.z);
	}

	// 8
	[Fact]
	public void DoorSendsPassengersInStopsDrivingAndThenShowsTheNextStop() {
		ToGame(1);
		// After 4 s the bus is inside the stop; the door sends 2 passengers and halts driving, so
		// one more second leaves the bus at z 40 to one decimal place.
		Assert.Contains("[door]", Play("drive 4"));
		Assert.Contains("2 passengers walking", Play("click door"));
		Assert.DoesNotContain("[door]", Play("drive 1"));
		Assert.Equal(40, Bus.z, 1);

		// After 3 s the next stop and point appear at z 70 and driving resumes, reaching z 50 one
		// second later.
		Play("wait 3");
		Assert.Equal(70, Game.curNavPointGO.transform.position.z);
		Assert.Equal(70, Object.FindObjectOfType<BusStopPlace>().transform.position.z);
		Play("drive 1");
		Assert.Equal(50, Bus.z, 1);
	}

	[Fact]
	public void DoorShowsOnlyWhileEveryBoundOfTheStopHoldsTheBus() {
		ToGame(1);
		// At 3.7 s the bus is not yet wholly inside, at 4.0 s it is, and at 4.3 s it has passed
		// the far bound.
		Assert.DoesNotContain("[door]", Play("drive 3.7"));
		Assert.Contains("[door]", Play("drive 0.3"));
		Assert.DoesNotContain("[door]", Play("drive 0.3"));
	}

	[Fact]
	public void PassengerWithNoFinishStaysOnBoardAndTheFirstToLeaveEndsTheStop() {
		ToGame(1);
		Play("drive 4", "click door", "wait 3", "drive 3");
		Passenger stays = Object.FindObjectsOfType<Passenger>().Single(p => p.finish && p.finish.name == "finish2");
		// Without a finish this passenger stays parented to the door, yet the one who leaves still
		// completes the level.
		stays.finish = null;
		Assert.Contains("1 passengers walking", Play("click door"));
		Assert.Contains("Level Complete!", Play("wait 3"));
		Assert.Equal("door", stays.transform.parent.gameObject.name);
	}

	[Fact]
	public void ALaterStopWherePassengersLeaveAdvancesToo() {
		ToGame(1);
		Play("drive 4", "click door", "wait 3", "drive 3");
		GameController game = Game;
		// Repeating the last stop and point lengthens the route; with the finish cleared the door
		// brings no completion, and restoring it and pressing the door again does.
		game.busStop = new[] { game.busStop[0], game.busStop[1], game.busStop[1] };
		game.navPoints = game.navPoints.Append(game.navPoints[2]).ToArray();
		Passenger later = Object.FindObjectsOfType<Passenger>().Single(p => p.finish && p.finish.name == "finish2");
		GameObject finish = later.finish;
		later.finish = null;
		Assert.DoesNotContain("Level Complete!", Play("click door", "wait 3"));
		later.finish = finish;
		game.OnBtnDoor();
		Assert.Contains("Level Complete!", Play("wait 3"));
	}

	// 9
	[Fact]
	public void LastStopCompletesTheLevelSavesItAndAsksForTheAdASecondLater() {
		ToGame(1);
		string shown = Play("drive 4", "click door", "wait 3", "drive 3", "click door", "wait 3");
		// The pref is saved at once but the interstitial is asked for only a second later;
		// afterwards the timer and both escapes leave the screen unchanged.
		Assert.Equal("scene game | complete \"Level Complete!\" [restart] [menu] | bus at (0.0, 0.0, 70.0)", shown);
		Assert.Equal(1, PlayerPrefs.GetInt("0Complete"));
		Assert.DoesNotContain("interstitial", output.ToString());
		Play("wait 1");
		Assert.Contains("Chartboost: interstitial at Default", output.ToString());
		Game.GetComponent<Timer>().SetTime(1);
		Assert.Equal(shown, Play("wait 1"));
		Assert.Equal(shown, Play("key escape", "key escape"));
	}

	// 10
	[Fact]
	public void TimeRunningOutLoses() {
		ToGame(1);
		Assert.Contains("message \"Time Is Out\" [restart] [menu]", Play("wait 120"));
	}

	[Fact]
	public void TimerReadsMinutesAndSecondsBlinksUnderTenAndLosesAtHalfASecond() {
		ToGame(1);
		Timer timer = Game.GetComponent<Timer>();
		Transform time = GameObject.Find("time").transform;
		// 75.32 s shows 01:15. At 10.5 s, 0.4 s later (10.1 left) the scale is still 1, and 0.8 s
		// later (9.7, under ten) it pulses above 1.
		timer.SetTime(75.32f);
		Assert.Contains("time \"01:15\"", Play("wait 0.02"));

		timer.SetTime(10.5f);
		Play("wait 0.4");
		Assert.Equal(1, time.localScale.x);
		Play("wait 0.4");
		Assert.True(time.localScale.x > 1);

		// At 0.6 s, 0.06 s later 0.54 remains and shows 00:00; after 0.12 s, 0.48 is under half a
		// second and the level is lost.
		timer.SetTime(0.6f);
		Assert.Contains("time \"00:00\"", Play("wait 0.06"));
		Assert.Contains("Time Is Out", Play("wait 0.06"));
	}

	// 11
	[Fact]
	public void DrivingIntoTheWaterLoses() {
		ToGame(1);
		// Steering left for 2 s reaches the water; escape then changes nothing and time stays
		// frozen.
		string lost = Play("drive 2 left");
		Assert.Contains("message \"You Drowned !\" [restart] [menu]", lost);
		Assert.Equal(lost, Play("key escape", "key escape"));
		Assert.True(Time.timeScale < 1e-6f);
	}

	// 12
	[Fact]
	public void EscapeAndThePauseButtonPauseAndResume() {
		ToGame(1);
		Assert.Contains("paused \"Pause\" [restart] [menu] [continue]", Play("key escape"));
		// Pausing zeroes the time scale and pauses audio; the pause button freezes the screen so
		// two-second waits print the same line.
		Assert.True(Time.timeScale < 1e-6f && AudioListener.pause);
		Assert.Contains("[pause] time", Play("key escape"));
		Assert.True(Time.timeScale == 1 && !AudioListener.pause);

		Play("click pause");
		string frozen = Play("wait 2");
		Assert.Contains("paused", frozen);
		Assert.Equal(frozen, Play("wait 2"));
		Assert.Contains("[pause] time", Play("click continue"));
	}

	[Fact]
	public void RestartAndMenuRunAtFullTimeAgain() {
		ToGame(1);
		AdsManager.Instance.adsInPreview = false;
		// Restart from pause goes straight to loading at full time and reaches the game within 5.1
		// s; menu after drowning also restores time.
		Play("key escape", "click restart");
		Assert.Equal("loading", Engine.scene);
		Assert.True(Time.timeScale == 1 && !AudioListener.pause);
		Assert.StartsWith("scene game", Play("wait 5.1"));

		Play("wait 1", "drive 2 left");
		Assert.StartsWith("scene menu", Play("click menu"));
		Assert.True(Time.timeScale == 1 && !AudioListener.pause);
	}

	// 13
	[Fact]
	public void MainMenuAdsRotateAndWaitTheirDelayAndOffPlacementsShowNothing() {
		AdsManager ads = AdsManager.Instance;
		Play("wait 10.1");
		// Pause shows nothing and the immediate repeat is skipped; each call 10.1 s later takes
		// the next network, giving four lines over 40.4 s.
		ads.ShowAds(Location.Pause);
		ads.ShowAds(Location.MainMenu);
		ads.ShowAds(Location.MainMenu);
		Play("wait 10.1");
		ads.ShowAds(Location.MainMenu);
		Play("wait 10.1");
		ads.ShowAds(Location.MainMenu);
		Play("wait 10.1");
		ads.ShowAds(Location.MainMenu);
		// Blank and scene lines are filtered out so only ad lines remain.
		Assert.Equal(new[] { "AdColony: video in zone zone-sample", "Unity Ads: video in the default zone", "Chartboost: interstitial at Main Menu", "AdColony: video in zone zone-sample" },
			output.ToString().Split('\n').Select(l => l.TrimEnd()).Where(l => l != "" && !l.StartsWith("scene")));
	}

	[Fact]
	public void ThreeChartboostLoadFailuresMoveTheRotationOn() {
		AdsManager ads = AdsManager.Instance;
		Play("wait 10.1");
		ads.ShowAds(Location.MainMenu);
		Play("wait 10.1");
		ads.ShowAds(Location.MainMenu);
		Play("wait 10.1");
		// Three failed Chartboost loads in a row move the rotation on, so the next call shows
		// AdColony without waiting.
		Chartboost.interstitialsFail = true;
		for(int i = 0; i < 3; i++)
			ads.ShowAds(Location.MainMenu);
		Chartboost.interstitialsFail = false;
		ads.ShowAds(Location.MainMenu);
		Assert.Equal("AdColony: video in zone zone-sample", output.ToString().TrimEnd().Split('\n').Last());
	}

	/// <summary>A manager of its own, in place of the start's, after its delay has run out.</summary>
	AdsManager Manager(Market market, string adcolonyAppId, string unityadsGameId) {
		// Reset clears the start's objects so this manager is the only one; the same id goes to
		// both markets' fields.
		Engine.Reset();
		AdsManager ads = new GameObject("ads").AddComponent<AdsManager>();
		ads.market = market;
		ads.adcolonyAppId_GP = ads.adcolonyAppId_Amazon = adcolonyAppId;
		ads.adcolonyZone_GP = ads.adcolonyZone_Amazon = "zone";
		ads.unityadsGameId = unityadsGameId;
		ads.adsInMainMenu = ads.adsAtQuit = true;
		Play("wait 0.1");
		return ads;
	}

	[Fact]
	public void AdColonyUnavailableFallsBackToUnityAdsThenChartboost() {
		// Without AdColony the manager tries Unity Ads, and when that also has no game id it falls
		// back to Chartboost.
		Manager(Market.GooglePlay, "", "1").ShowAds(Location.MainMenu);
		Assert.Contains("Unity Ads: video", output.ToString());

		Manager(Market.GooglePlay, "", "").ShowAds(Location.MainMenu);
		Assert.EndsWith("Chartboost: interstitial at Main Menu", output.ToString().TrimEnd());
	}

	[Fact]
	public void AmazonNeverAsksUnityAdsAndQuitsAfterOnePointTwoSeconds() {
		AdsManager ads = Manager(Market.Amazon, "", "1");
		// Even with Unity Ads initialized by hand, the Amazon market never uses it, and quitting
		// comes between 1.1 and 1.3 s.
		Advertisement.Initialize("1");
		ads.ShowAds(Location.MainMenu);
		ads.ShowAds(Location.Quit);
		Assert.DoesNotContain("Unity Ads", output.ToString());
		Assert.Contains("Chartboost: interstitial at Main Menu", output.ToString());
		Play("wait 1.1");
		Assert.False(Engine.quit);
		Assert.Equal("quit", Play("wait 0.2"));
	}

	// 14
	[Fact]
	public void BlinkerPulsesAndRotateSpinsAndBobsWhileItsRendererIsOn() {
		Play("wait 7");
		// On the menu the hint's scale changes within [1, 1.125] over 0.3 s and the model turns
		// and bobs; with its renderer off the model stops turning.
		Transform hint = GameObject.Find("hint").transform, model = GameObject.Find("model").transform;
		float scale = hint.localScale.x;
		Quaternion turned = model.rotation;
		Vector3 at = model.position;
		Play("wait 0.3");
		Assert.NotEqual(scale, hint.localScale.x);
		Assert.True(hint.localScale.x >= 1 && hint.localScale.x <= 1.125f);
		Assert.NotEqual(turned.w, model.rotation.w);
		Assert.NotEqual(at.y, model.position.y);

		model.GetComponent<MeshRenderer>().enabled = false;
		turned = model.rotation;
		Play("wait 0.3");
		Assert.Equal(turned.w, model.rotation.w);
	}
}
