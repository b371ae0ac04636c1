// The host's part: lays out the office scene in code, as the scene file would hold it, with blank
// placeholder art and silent sounds, then runs frames and reads typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the office scene and drives it. Start hands Build to the SceneManager, so every load of
/// "Office" (the tests' restarts, F12) reruns Build on an emptied object list. Wait and Command
/// advance frames, and Item, Shown and View read back what the scene shows.
/// </summary>
public static class Office {
	public const string SceneName = "Office";
	/// <summary>
	/// Wait rounds a span to whole frames of this length, so 0.25 s runs 15 frames.
	/// </summary>
	public const float FrameTime = 1f / 60f;
	/// <summary>
	/// The usage text, printed at startup and again after any line that Command rejects.
	/// </summary>
	const string Commands = "wait S | click 1-3 | mouse X Y | key F12 | key Escape";

	/// <summary>The item placeholders: one for each objAssetName in ObjectsXml, and the fallback.</summary>
	static readonly string[] itemAssets = { "Wallet", "Parcel", "Contract", "Letter", "Stapler", "DEFAULT" };

	/// <summary>
	/// The clip's length is samples divided by 44100, so 0.5 s gives 22050 samples and a length of
	/// 0.5 s again; AudioSource.isPlaying counts down that length.
	/// </summary>
	static AudioClip Sound (string name, float seconds) => AudioClip.Create (name, (int)(seconds * 44100), 1, 44100, false);

	/// <summary>
	/// The GameObject constructor adds each new object to the loaded list, so every part built here
	/// is a root object that Find and Item can reach.
	/// </summary>
	static Text NewText (string name) => new GameObject (name).AddComponent<Text> ();

	static T NewObject<T> (string name) where T : Component, new() => new GameObject (name).AddComponent<T> ();

	/// <summary>
	/// The monitor gets its own AudioSource, a text object and a logo object; Shown reports
	/// whichever of the two is active.
	/// </summary>
	static optionsMonitorScript NewMonitor (int number) {
		optionsMonitorScript monitor = NewObject<optionsMonitorScript> ("Monitor" + number);
		monitor.gameObject.AddComponent<AudioSource> ();
		monitor.optionTextActual = NewText ("Monitor" + number + " Text");
		monitor.logoObj = new GameObject ("Monitor" + number + " Logo");
		monitor.newTextSound = Sound ("newTextSound", 0.5f);
		return monitor;
	}

	/// <summary>
	/// The controller reaches the monitors, radio, tube and news screen through the fields set
	/// here, while the buttons are found only by their names and the controller and player only by
	/// tag. LoadPending calls this right after clearing the loaded list.
	/// </summary>
	public static void Build () {
		// The tag is how View and the tests find the controller with FindWithTag.
		GameObject gameController = new GameObject ("GameController") { tag = "GameController" };
		GameController controller = gameController.AddComponent<GameController> ();
		gameController.AddComponent<xmlReaderScript> ();

		GameObject player = new GameObject ("Player") { tag = "Player" };
		player.AddComponent<playerMove> ();
		player.AddComponent<AudioSource> ();

		controller.option1Monitor = NewMonitor (1);
		controller.option2Monitor = NewMonitor (2);
		controller.option3Monitor = NewMonitor (3);

		// The names "Button1" to "Button3" are what Command and the tests look up, and
		// buttonNumber holds the same digit as a string.
		for (int i = 1; i <= 3; i++) {
			optionsButtonClick button = NewObject<optionsButtonClick> ("Button" + i);
			button.buttonNumber = i.ToString ();
			button.clickSound = Sound ("clickSound", 0.2f);
			button.errorClickSound = Sound ("errorClickSound", 0.4f);
		}

		// Music starts before any frame runs; loop makes Play set an endless end time, so
		// isPlaying stays true until Pause.
		AudioSource music = NewObject<AudioSource> ("Music");
		music.clip = Sound ("backgroundMusic", 180f);
		music.loop = true;
		music.Play ();

		radioScript radio = NewObject<radioScript> ("Radio");
		radio.gameObject.AddComponent<AudioSource> ();
		radio.radioSounds = new List<AudioClip> { Sound ("radioJingle", 4f) };
		radio.regularAudioSource = music;
		radio.radioTextActual = NewText ("Radio Text");
		radio.radioTextShadow = NewText ("Radio Text Shadow");
		radio.textCanvas = new GameObject ("Radio Canvas");
		controller.radio = radio;

		PneumaticTubulatorScript tube = NewObject<PneumaticTubulatorScript> ("Tube");
		tube.gameObject.AddComponent<AudioSource> ();
		tube.spawnPosition = new GameObject ("Spawn Position");
		tube.newItemSound = Sound ("newItemSound", 1f);
		tube.objContainer = NewObject<objectsContainerScript> ("Objects Container");
		tube.objContainer.objects = new List<GameObject> ();
		// One inactive object for each asset name. Instantiate does not copy the inactive state:
		// the copy is a new active object named with "(Clone)", which Item looks for.
		foreach (string asset in itemAssets) {
			GameObject item = new GameObject (asset);
			item.SetActive (false);
			tube.objContainer.objects.Add (item);
		}
		controller.tube = tube;

		NewsScreenScript newsScreen = NewObject<NewsScreenScript> ("News Screen");
		newsScreen.gameObject.AddComponent<AudioSource> ();
		newsScreen.tickerTextActual = NewText ("Ticker Text");
		newsScreen.mailTextActual = NewText ("Mail Text");
		newsScreen.mailSound = Sound ("mailSound", 0.5f);
		controller.newsScreen = newsScreen;
	}

	/// <summary>
	/// Loading outside a frame happens at once, so the scene exists when this returns; a second
	/// call replaces the builder and reloads.
	/// </summary>
	public static void Start () {
		SceneManager.RegisterScene (SceneName, Build);
		SceneManager.LoadScene (SceneName);
	}

	/// <summary>
	/// The number of frames is rounded to the nearest whole one: 4.9 s gives 294 frames and 0.2 s
	/// gives 12. A span under half a frame, or a negative one, runs no frame.
	/// </summary>
	public static void Wait (float seconds) {
		for (int frames = (int)Math.Round (seconds / FrameTime); frames > 0; frames--) {
			Application.RunFrame (FrameTime);
		}
	}

	/// <summary>
	/// Returns the first loaded object whose name matches exactly, or null when none does.
	/// </summary>
	public static GameObject Find (string name) => Array.Find (SceneManager.GetActiveScene ().GetRootGameObjects (), o => o.name == name);

	/// <summary>The name of the item in the tube, the copy that the tube made; null before the first.</summary>
	public static string Item () => Array.Find (SceneManager.GetActiveScene ().GetRootGameObjects (), o => o.name.EndsWith ("(Clone)"))?.name;

	/// <summary>The monitor's option text, "(logo)", or "" for nothing.</summary>
	public static string Shown (optionsMonitorScript monitor) =>
		monitor.optionTextActual.gameObject.activeSelf ? monitor.optionTextActual.text : monitor.logoObj.activeSelf ? "(logo)" : "";

	/// <summary>What the screen shows, one line for each part of the office.</summary>
	public static string View () {
		// The controller is looked up by tag on each call, so the text always reflects the scene
		// loaded last. The camera's x angle is shown as pitch and its y angle as yaw.
		GameController controller = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();
		Vector3 camera = GameObject.FindWithTag ("Player").transform.eulerAngles;
		radioScript radio = controller.radio;
		// InvariantCulture keeps a dot in the time. The radio line stays empty unless the radio
		// canvas is active.
		return string.Format (CultureInfo.InvariantCulture,
			"--- {0:0.00} s\n  tube:      {1}\n  monitor 1: {2}\n  monitor 2: {3}\n  monitor 3: {4}\n  radio:     {5}\n  ticker:    {6}\n  mail:      {7}\n  camera:    pitch {8}, yaw {9}",
			Time.time, Item (), Shown (controller.option1Monitor), Shown (controller.option2Monitor), Shown (controller.option3Monitor),
			radio.textCanvas.activeSelf ? radio.radioTextActual.text : "", controller.newsScreen.tickerTextActual.text,
			controller.newsScreen.mailTextActual.text, camera.x, camera.y);
	}

	/// <summary>Runs one typed command; false for one that it does not know.</summary>
	public static bool Command (string line) {
		// Empty entries are dropped, so repeated spaces are harmless; a blank line leaves verb ""
		// and falls through to false.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words [0] : "";
		// "wait 1.5" parses in invariant culture and runs 90 frames.
		if (verb == "wait" && words.Length == 2 && float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
			Wait (seconds);
		} else if (verb == "click" && words.Length == 2 && (words [1] == "1" || words [1] == "2" || words [1] == "3")) {
			// SendMessage calls OnMouseDown on every script on the button, private methods
			// included, without running a frame.
			Find ("Button" + words [1]).SendMessage ("OnMouseDown");
		} else if (verb == "mouse" && words.Length == 3 && int.TryParse (words [1], out int x) && int.TryParse (words [2], out int y)) {
			// Only the position is set; scripts see it on the next frame that runs.
			Input.mousePosition = new Vector3 (x, y, 0);
		} else if (verb == "key" && words.Length == 2 && Enum.TryParse (words [1], out KeyCode key) && Enum.IsDefined (key)) {
			Input.PressKey (key);
			// Pressed keys are cleared at the end of each frame, so the key is seen by this one
			// frame only.
			Application.RunFrame (FrameTime);
		} else {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Every accepted command prints the view.
	/// </summary>
	static void Main () {
		Start ();
		Console.WriteLine ("commands: " + Commands);
		string line;
		// The loop stops at end of input, or once the game has called Application.Quit.
		while (Application.isPlaying && (line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			Console.WriteLine (Command (line) ? View () : "usage: " + Commands);
		}
		if (!Application.isPlaying) {
			Console.WriteLine ("The game has quit.");
		}
	}
}
