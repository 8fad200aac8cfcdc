// The scenes, built in code when each is loaded, in place of Unity's scene files. Art is left out:
// objects carry only their transforms, colliders and the scripts' components.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	public static void Register() {
		// Engine.Load indexes this dictionary directly, so loading a name with no entry here
		// throws KeyNotFoundException. Each builder runs only after the previous scene's unkept
		// root objects have been destroyed.
		Engine.scenes["start"] = Start;
		Engine.scenes["logo"] = Logo;
		Engine.scenes["menu"] = Menu;
		Engine.scenes["selectLevel"] = SelectLevel;
		Engine.scenes["loading"] = Loading;
		Engine.scenes["game"] = Game;
		Engine.scenes["ads"] = () => Make("ads").AddComponent<AdsRunAtStart>().loc = Location.Quit;
	}

	static void Start() {
		// The first scene holds only this object. Load builds the scene and the next Engine.Frame
		// runs its Awake and Start, so every setting below must be in place before that frame.
		AdsManager ads = Make("AdsManager").AddComponent<AdsManager>();
		ads.market = Market.GooglePlay;
		ads.bundleVersion = "1.0";
		ads.adcolonyAppId_GP = "app-sample";
		ads.adcolonyZone_GP = "zone-sample";
		ads.adcolonyZoneV4VC_GP = "zone-v4vc-sample";
		ads.unityadsGameId = "1000000";
		ads.adsInMainMenu = ads.adsInPreview = ads.adsAtMissionEnd = ads.adsAtQuit = true;
		ads.delayBetweenAds = 10;
		ads.autoLoadNextScene = true;
		ads.levelName = "logo";
	}

	static void Logo() {
		// A null parent makes the logo a root object, so the next Engine.Load destroys it along
		// with everything under it.
		GameObject logo = UI("logo", null);
		logo.AddComponent<Image>();
		logo.AddComponent<ScreenFader>().nextLevelName = "menu";
	}

	static void Menu() {
		MenuController menu = Make("menu").AddComponent<MenuController>();
		menu.bundleIdentifier = "com.example.bus";
		menu.urlVK = "https://vk.com/example";
		menu.urlFB = "https://www.facebook.com/example";
		// Program's click command looks for a button by its object name among active, interactable
		// buttons, so these names are the words the player types. Every handler is bound as a
		// method group on the one MenuController.
		Button("play", null, menu.OnPlayBtn);
		Button("more", null, menu.OnMoreBtn);
		Button("rate", null, menu.OnRateBtn);
		Button("exit", null, menu.OnExitBtn);
		Button("vk", null, menu.OnBtnJoinVK);
		Button("fb", null, menu.OnBtnJoinFB);
		Make("ads").AddComponent<AdsRunAtStart>().loc = Location.MainMenu;
		Label("hint", null, "Press Play").AddComponent<Blinker>();
		GameObject model = Make("model", null, new Vector3(0, 1, 5));
		model.AddComponent<MeshRenderer>();
		model.AddComponent<Rotate>().speed = 30;
	}

	static void SelectLevel() {
		GameObject main = Make("MAIN");
		main.tag = "MAIN";
		// FindGameObjectWithTag("MAIN") matches only after this assignment. The assignment happens
		// before the first frame runs any Awake or Start.
		SelectLevelController select = main.AddComponent<SelectLevelController>();
		select.gameSceneName = "loading";
		select.GUICanvas = UI("canvas", null);
		// i = 0 gives level1 at x -100, unlocked, with openingLeveIndex -1. i = 1 gives level2 at
		// x 100, locked, with openingLeveIndex 0.
		for(int i = 0; i < 2; i++) {
			GameObject button = Button("level" + (i + 1), select.GUICanvas.transform, null);
			button.transform.localPosition = new Vector3(i * 200 - 100, 0, 0);
			Level level = button.AddComponent<Level>();
			level.levelIndex = i;
			level.isLocked = i > 0;
			level.openingLeveIndex = i - 1;
			// The button was made with no handler, so its onClick can only be pointed at
			// OnBtnLevel once this Level exists.
			button.GetComponent<Button>().onClick = level.OnBtnLevel;
			// Each button gets a child Lock image. Program.Show prints an Image whose own object
			// has no Button in parentheses.
			UI("Lock", button.transform).AddComponent<Image>();
		}
		select.loadingLbl = Label("loading", select.GUICanvas.transform, "Loading...");
		// FindObjectsOfType skips inactive objects, so the loading label is neither found nor
		// printed until something activates it.
		select.loadingLbl.SetActive(false);
		select.selectLevelLbl = Label("select", select.GUICanvas.transform, "Select a level");
	}

	static void Loading() {
		Make("loading").AddComponent<LoadingSceneController>().gameLevelName = "game";
		Make("ads").AddComponent<AdsRunAtStart>().loc = Location.Preview;
		Label("label", null, "Loading...");
	}

	/// <summary>
	/// The road runs north (+z) from the start; water lies west of it. The first level has a
	/// waypoint, a stop where two passengers board and a last stop where the two riders leave; the
	/// second has one boarding stop.
	/// </summary>
	static void Game() {
		GameObject bus = Make("Player");
		bus.tag = "Player";
		// The bus box is solid rather than a trigger, 2 wide and 8 long. Solid boxes are the only
		// ones the stop bounds, nav points and water triggers pair with.
		bus.AddComponent<BoxCollider>().size = new Vector3(2, 2, 8);
		bus.AddComponent<BusController>();
		GameObject car = Make("CarCollider", bus.transform);
		// This child has its own solid box of the same size at the same place. Each trigger the
		// bus enters therefore gets OnTriggerEnter twice, once per box.
		car.tag = "CarCollider";
		car.AddComponent<BoxCollider>().size = new Vector3(2, 2, 8);
		// The bus starts at the origin facing +z, so the door's world position equals its local
		// one, (1.5, 0, 2), on the bus's right side.
		GameObject door = Make("door", bus.transform, new Vector3(1.5f, 0, 2));
		GameObject navigator = Make("navigator", bus.transform, new Vector3(0, 3, 0));
		navigator.AddComponent<Navigator>();

		GameObject level1 = Make("level1");
		Transform waypoint = Point(level1, 20, false);
		GameObject stop1 = Stop(level1, 40, true, door, new Vector3(4, 0, 39), new Vector3(4, 0, 41));
		// A null door works here only because this stop has no passengers. Rider reads
		// door.transform and would throw on null.
		GameObject stop2 = Stop(level1, 70, false, null);
		// Riders start at the door's position as its children, so they move with the bus. Their
		// finish points lie beside the last stop, at z 71 and z 73.
		Rider(door, Make("finish1", level1.transform, new Vector3(5, 0, 71)));
		Rider(door, Make("finish2", level1.transform, new Vector3(5, 0, 73)));
		// 120 seconds to win, starting at z 0, with stop1 boarding and stop2 unloading.
		GameLevel first = Level(level1, 120, 0, stop1, stop2);
		// Nav points in driving order: the waypoint at z 20, then points at z 40 and z 70 flagged
		// as stops, on the same z as the two stops.
		first.navPoints = new[] { waypoint, Point(level1, 40, true), Point(level1, 70, true) };

		GameObject level2 = Make("level2");
		// Level two gives 60 seconds, starts at z 5 and has one boarding stop at z 25, with one
		// passenger at (4, 0, 26).
		GameLevel second = Level(level2, 60, 5, Stop(level2, 25, true, door, new Vector3(4, 0, 26)));
		second.navPoints = new[] { Point(level2, 25, true) };

		GameObject water = Make("water", null, new Vector3(-15, 0, 0));
		water.AddComponent<WaterCollider>();
		// Centred at x -15 and 10 wide, the water spans x -20 to -10. Being 400 long, it spans z
		// -200 to 200. With the bus 2 wide, the two overlap while the bus centre is between x -21
		// and -9.
		Trigger(water, new Vector3(10, 4, 400));

		GameObject main = Make("MAIN");
		main.tag = "MAIN";
		GameController game = main.AddComponent<GameController>();
		GUIController gui = main.AddComponent<GUIController>();
		main.AddComponent<Timer>();
		game.door = door;
		game.navigator = navigator;
		game.levels = new[] { level1, level2 };
		gui.carControls = UI("controls", null);
		gui.btnBusOpenDoor = Button("door", null, game.OnBtnDoor);
		gui.btnPause = Button("pause", null, game.OnBtnPause);
		gui.time = Label("time", null, "");
		gui.pauseGUI = Panel(Label("paused", null, "Pause"), game);
		Button("continue", gui.pauseGUI.transform, game.OnBtnContinue);
		gui.levelCompletedGUI = Panel(Label("complete", null, "Level Complete!"), game);
		gui.playerLoseMsg = Label("message", null, "");
		// The lose message label is moved inside its panel, so it stays hidden until the panel is
		// activated.
		gui.playerLoseGUI = Panel(gui.playerLoseMsg, game);
	}

	static GameLevel Level(GameObject level, float time, float start, params GameObject[] stops) {
		GameLevel data = level.AddComponent<GameLevel>();
		data.timeToWin = time;
		data.busStop = stops;
		data.startPoint = Make("start", level.transform, new Vector3(0, 0, start)).transform;
		return data;
	}

	/// <summary>A stop at z on the road: the bus is inside it while it overlaps both bounds, 3 before and 3 after.</summary>
	static GameObject Stop(GameObject level, float z, bool boarding, GameObject door, params Vector3[] passengers) {
		GameObject stop = Make("stop", level.transform, new Vector3(0, 0, z));
		stop.AddComponent<BusStopPlace>().passengersEnterInBusStop = boarding;
		// Bounds sit at z - 3 and z + 3, each 4 wide and 1 deep. Against the 8-long bus, the rear
		// bound overlaps while the bus centre is between z - 7.5 and z + 1.5, and the front one
		// between z - 1.5 and z + 7.5. For the stop at 40, both overlap only for a centre between
		// 38.5 and 41.5, and only within 3 of x 0.
		for(int i = -3; i <= 3; i += 6)
			Trigger(Make("bound", stop.transform, new Vector3(0, 0, z + i)), new Vector3(4, 4, 1)).AddComponent<BusStopBounds>();
		foreach(Vector3 at in passengers) {
			GameObject passenger = Rider(door, null);
			// Rider parents the passenger to the door. Reparenting it to the stop keeps it in
			// place while the bus drives, and its world position is set after the move.
			passenger.transform.SetParent(stop.transform);
			passenger.transform.position = at;
			// The passenger's box is solid, 1 by 1 by 1, so triggers can pair with it just as with
			// the bus.
			passenger.AddComponent<BoxCollider>();
		}
		return stop;
	}

	static GameObject Rider(GameObject door, GameObject finish) {
		GameObject passenger = Make("passenger", door.transform, door.transform.position);
		passenger.AddComponent<Animation>();
		Passenger script = passenger.AddComponent<Passenger>();
		script.door = door;
		script.finish = finish;
		return passenger;
	}

	static Transform Point(GameObject level, float z, bool isBusStop) {
		GameObject point = Make("navPoint", level.transform, new Vector3(0, 0, z));
		point.AddComponent<NavPoint>().isBusStop = isBusStop;
		// Nav point triggers are 10 wide and 2 deep. The 2-wide, 8-long bus is inside one while
		// its centre is within 6 of x 0 and within 5 of the point's z.
		return Trigger(point, new Vector3(10, 4, 2)).transform;
	}

	static GameObject Trigger(GameObject g, Vector3 size) {
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = size;
		// Engine.Triggers pairs only trigger boxes with solid ones, so this flag decides which
		// side of a pair the box takes.
		box.isTrigger = true;
		return g;
	}

	/// <summary>A hidden panel holding the label and the restart and menu buttons.</summary>
	static GameObject Panel(GameObject label, GameController game) {
		GameObject panel = UI(label.name + "Panel", null);
		label.transform.SetParent(panel.transform);
		Button("restart", panel.transform, game.OnBtnRestart);
		Button("menu", panel.transform, game.OnBtnMenu);
		panel.SetActive(false);
		return panel;
	}

	static GameObject Make(string name, Transform parent = null, Vector3 position = default) {
		GameObject g = new GameObject(name);
		// Parenting comes first, so the position below is a world position. The default places the
		// object at the world origin.
		g.transform.SetParent(parent);
		g.transform.position = position;
		return g;
	}

	static GameObject UI(string name, Transform parent) {
		GameObject g = new GameObject(name);
		// Adding a RectTransform replaces the Transform made by the GameObject constructor, so
		// parenting has to come after it.
		g.AddComponent<RectTransform>();
		g.transform.SetParent(parent);
		return g;
	}

	static GameObject Label(string name, Transform parent, string text) {
		GameObject g = UI(name, parent);
		g.AddComponent<Text>().text = text;
		return g;
	}

	static GameObject Button(string name, Transform parent, Action onClick) {
		GameObject g = UI(name, parent);
		g.AddComponent<Button>().onClick = onClick;
		return g;
	}
}
