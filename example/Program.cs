// The start: plays the engine player's part. It builds each scene when it loads (Scenes), runs
// frames at a fixed step and hands the player's typed commands to the game.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program {
	public const float Step = 0.02f;
	const string Help = "commands: click NAME | key escape | drive SECONDS [left|right] | wait SECONDS";

	public static void Main() {
		Start();
		Console.WriteLine(Help);
		string line;
		while(!Engine.quit && (line = Console.ReadLine()) != null)
			Command(line);
	}

	/// <summary>Loads the first scene and runs its first frame.</summary>
	public static void Start() {
		Engine.Reset();
		Scenes.Register();
		Engine.Load("start");
		Run(Step);
		Show();
	}

	/// <summary>Runs one command, then prints what is shown.</summary>
	public static void Command(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = words.ElementAtOrDefault(1);
		switch(words.FirstOrDefault()) {
		case "click":
			Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == arg && b.interactable);
			if(button == null) {
				Console.WriteLine("no button " + arg + " to click");
				return;
			}
			button.onClick();
			Run(Step);
			break;
		case "key" when arg == "escape":
			Engine.keyUp = KeyCode.Escape;
			Run(Step);
			break;
		case "drive" when Seconds(arg) > 0:
			string turn = words.ElementAtOrDefault(2);
			Engine.axes["Vertical"] = 1;
			Engine.axes["Horizontal"] = turn == "left" ? -1 : turn == "right" ? 1 : 0;
			Run(Seconds(arg));
			Engine.axes.Clear();
			break;
		case "wait" when Seconds(arg) > 0:
			Run(Seconds(arg));
			break;
		default:
			Console.WriteLine(Help);
			return;
		}
		Show();
	}

	static float Seconds(string text) {
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float s) ? s : 0;
	}

	/// <summary>Runs frames for the time given, and the first frame of a scene that loads at its end.</summary>
	static void Run(float seconds) {
		bool loaded = false;
		for(int i = 0; (i < Math.Round(seconds / Step) || loaded) && !Engine.quit; i++) {
			string scene = Engine.scene;
			Engine.Frame(Step);
			loaded = scene != Engine.scene;
		}
	}

	/// <summary>The scene, the shown buttons, labels and images, and in the game the bus, the walking passengers and the arrow's heading.</summary>
	static void Show() {
		string shown = Engine.quit ? "quit" : "scene " + Engine.scene + " |";
		foreach(Behaviour ui in Object.FindObjectsOfType<Behaviour>()) {
			if(ui is Button button)
				shown += " [" + ui.gameObject.name + (button.interactable ? "]" : " locked]");
			else if(ui is Text text)
				shown += " " + ui.gameObject.name + " \"" + text.text + "\"";
			else if(ui is Image && !ui.GetComponent<Button>())
				shown += " (" + ui.gameObject.name + ")";
		}
		GameObject bus = GameObject.FindGameObjectWithTag("Player");
		if(bus)
			shown += " | bus at " + bus.transform.position;
		int walking = Object.FindObjectsOfType<Passenger>().Count(p => p.goToBus || p.goToStreet);
		if(walking > 0)
			shown += ", " + walking + " passengers walking";
		Navigator navigator = Object.FindObjectOfType<Navigator>();
		if(navigator) {
			Vector3 f = navigator.transform.forward;
			shown += Math.Abs(f.y) > 0.99f ? ", arrow pointing down" : ", arrow heading " + ((int)Math.Round(Math.Atan2(f.x, f.z) * Mathf.Rad2Deg) + 360) % 360;
		}
		Console.WriteLine(shown);
	}
}
