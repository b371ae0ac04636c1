/*
 * Plays the office scene as Office.Build lays it out, one frame at a time, and checks what a
 * player would see and hear. The constructor captures console output, puts the mouse back at the
 * centre and loads a fresh scene. Sounds are therefore counted only from the current test's
 * output. The loaded list, Input and Time are static and are shared, which is why the tests run
 * one after another. WaitUntil steps single frames until a condition holds and fails after a time
 * limit. Clicks call OnMouseDown directly, and expected texts are read from the XML files in the
 * Resources folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one loaded scene, so the games run one after another.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test plays the office scene as example/ builds it, frame by frame.</summary>
public class GameTests {
	/// <summary>
	/// Read once from the Resources folder beside the program, which is also where Resources.Load
	/// looks.
	/// </summary>
	static readonly XDocument items = Data ("ObjectsXml.xml");
	static readonly XDocument headlines = Data ("NewstickkerXml.xml");

	/// <summary>
	/// Collects every console line; a sound line reads "[sound] " followed by the object name, the
	/// verb and the clip name.
	/// </summary>
	readonly StringWriter speakers = new StringWriter ();

	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets a new scene. The mouse is reset
	/// because the camera test moves it and Input is static.
	/// </summary>
	public GameTests () {
		Console.SetOut (speakers);
		Input.mousePosition = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
		Office.Start ();
	}

	static XDocument Data (string file) => XDocument.Load (Path.Combine (AppContext.BaseDirectory, "Resources", file));

	static GameController Controller => GameObject.FindWithTag ("GameController").GetComponent<GameController> ();

	/// <summary>
	/// Each entry is the option text, "(logo)", or "" for an empty monitor.
	/// </summary>
	static string[] Monitors => new[] { Controller.option1Monitor, Controller.option2Monitor, Controller.option3Monitor }.Select (Office.Shown).ToArray ();

	static string Item => Office.Item ();

	static bool RadioShows => Controller.radio.textCanvas.activeSelf;

	static string Mail => Controller.newsScreen.mailTextActual.text;

	/// <summary>
	/// Single throws unless exactly one option in the whole file has this text, so option texts
	/// must be unique across items.
	/// </summary>
	static XElement OptionWithText (string optionText) => items.Descendants ("Option").Single (o => (string)o.Element ("OptionText") == optionText);

	/// <summary>
	/// Counts whole lines, allowing a Windows line end; for example, "Tube plays newItemSound"
	/// matches the line "[sound] Tube plays newItemSound".
	/// </summary>
	int Sounds (string line) => Regex.Matches (speakers.ToString (), "^\\[sound\\] " + line + "\r?$", RegexOptions.Multiline).Count;

	/// <summary>
	/// The condition is checked before each frame, so one that already holds runs no frame; the 20
	/// s default allows 1200 frames.
	/// </summary>
	static void WaitUntil (Func<bool> condition, float seconds = 20f) {
		for (float waited = 0; !condition (); waited += Office.FrameTime) {
			Assert.True (waited < seconds, "waited " + seconds + " s in vain");
			Application.RunFrame (Office.FrameTime);
		}
	}

	/// <summary>
	/// The options are up once all three monitors hold text that is neither empty nor the logo.
	/// </summary>
	static void WaitForOptions () => WaitUntil (() => Monitors.All (m => !string.IsNullOrEmpty (m) && m != "(logo)"));

	static void Click (int button) => Office.Find ("Button" + button).SendMessage ("OnMouseDown");

	[Fact]
	public void EachItemArrivesOnceWithItsSoundThenTheDefault () {
		List<string> arrived = new List<string> ();
		// Round 1 waits for the first item; each later round first takes option 1. The
		// newItemSound count must equal the round number.
		for (int round = 1; round <= 6; round++) {
			if (round > 1) {
				Click (1);
			}
			WaitForOptions ();
			arrived.Add (Item);
			Assert.Equal (round, Sounds ("Tube plays newItemSound"));
		}
		// Compares each objAssetName plus "(Clone)" with the names of the copies; the first five
		// arrivals, in any order, must be these.
		string[] assets = items.Root.Elements ().Select (o => (string)o.Attribute ("objAssetName") + "(Clone)").ToArray ();
		Assert.Equal (assets.OrderBy (a => a), arrived.Take (5).OrderBy (a => a));
		Assert.Equal ("DEFAULT(Clone)", arrived [5]);
		Assert.All (Monitors, m => Assert.Equal ("MISSING TEXT", m));
	}

	[Fact]
	public void MonitorsShowNothingThenTheItemsThreeOptionsShuffled () {
		HashSet<string> orders = new HashSet<string> ();
		// Each of the 12 games starts fresh. Before the options, the monitors must be blank, and
		// then they must show the current item's three option texts.
		for (int game = 0; game < 12; game++) {
			Office.Start ();
			WaitUntil (() => Item != null);
			Assert.All (Monitors, m => Assert.Equal ("", m));
			WaitForOptions ();
			string[] options = items.Root.Elements ().Single (o => (string)o.Attribute ("objAssetName") + "(Clone)" == Item)
				.Elements ("Option").Select (o => (string)o.Element ("OptionText")).ToArray ();
			Assert.Equal (options.OrderBy (o => o), Monitors.OrderBy (m => m));
			// Records the order as indices into the XML order, e.g. "2|0|1"; at least two
			// different orders must turn up.
			orders.Add (string.Join ("|", Monitors.Select (m => Array.IndexOf (options, m))));
		}
		Assert.True (orders.Count > 1, "the options came in one order only");
	}

	[Fact]
	public void ClickWhileChoosingTakesTheOptionShownOnThatButton () {
		for (int button = 1; button <= 3; button++) {
			Office.Start ();
			WaitForOptions ();
			XElement shown = OptionWithText (Monitors [button - 1]);
			Click (button);
			Assert.Equal (1, Sounds ("Player plays clickSound"));
			Assert.All (Monitors, m => Assert.Equal ("(logo)", m));
			WaitUntil (() => RadioShows);
			Assert.Equal ((string)shown.Element ("RadioText"), Controller.radio.radioTextActual.text);
			// Clearing the output keeps each button's clickSound count at one.
			speakers.GetStringBuilder ().Clear ();
		}
	}

	[Fact]
	public void ClickOutsideAChoicePlaysTheErrorSoundAndChangesNothing () {
		// The error sound is expected three times: a click before any item, a click while the item
		// is in but the options are not, and a second click after a choice. None of them changes
		// the state.
		Application.RunFrame (Office.FrameTime);
		Click (2);
		Assert.Equal (1, Sounds ("Player plays errorClickSound"));
		WaitUntil (() => Item != null);
		Click (2);
		Assert.Equal (GameState.NewObject, Controller.currentGameState);
		Assert.All (Monitors, m => Assert.Equal ("", m));
		WaitForOptions ();
		XElement chosen = OptionWithText (Monitors [0]);
		Click (1);
		Click (2);
		Assert.Equal (3, Sounds ("Player plays errorClickSound"));
		Assert.Equal (1, Sounds ("Player plays clickSound"));
		WaitUntil (() => Mail != null);
		Assert.Equal ((string)chosen.Element ("MailText"), Mail);
	}

	[Fact]
	public void RadioBroadcastsTheChoiceOverPausedMusicThenTheNextItemFollows () {
		AudioSource music = Office.Find ("Music").GetComponent<AudioSource> ();
		WaitForOptions ();
		XElement chosen = OptionWithText (Monitors [2]);
		string first = Item;
		Click (3);
		WaitUntil (() => RadioShows);
		Assert.Equal ((string)chosen.Element ("RadioText"), Controller.radio.radioTextActual.text);
		Assert.Equal ((string)chosen.Element ("RadioText"), Controller.radio.radioTextShadow.text);
		Assert.False (music.isPlaying);
		Assert.Equal (1, Sounds ("Radio plays radioJingle"));
		WaitUntil (() => !RadioShows);
		Assert.True (music.isPlaying);
		WaitUntil (() => Item != first);
		Assert.Equal (2, Sounds ("Tube plays newItemSound"));
	}

	[Fact]
	public void RadioWithoutClipsEndsAtOnceAndTheGameGoesOn () {
		// With an empty clip list the game must log a warning and still deliver the mail and the
		// next options.
		Controller.radio.radioSounds.Clear ();
		WaitForOptions ();
		Click (1);
		WaitUntil (() => Mail != null);
		Assert.Contains ("Warning: No Radio sounds!", speakers.ToString ());
		WaitForOptions ();
	}

	[Fact]
	public void MailOfTheChosenOptionArrivesAfterTheRadioWithItsSound () {
		WaitForOptions ();
		XElement chosen = OptionWithText (Monitors [1]);
		Click (2);
		WaitUntil (() => RadioShows);
		// Waiting until the radio hides or the mail appears, then finding no mail, shows that the
		// mail comes only after the broadcast.
		WaitUntil (() => !RadioShows || Mail != null);
		Assert.Null (Mail);
		WaitUntil (() => Mail != null);
		Assert.Equal ((string)chosen.Element ("MailText"), Mail);
		Assert.Equal (1, Sounds ("News Screen plays mailSound"));
	}

	[Fact]
	public void TickerShowsAHeadlineEveryFiveSeconds () {
		UnityEngine.UI.Text ticker = Controller.newsScreen.tickerTextActual;
		// After one frame the ticker holds "News: " plus some headline. Once cleared, it stays
		// empty for 4.9 s (294 frames) and shows a headline again 12 frames later.
		Application.RunFrame (Office.FrameTime);
		IEnumerable<string> news = headlines.Root.Elements ().Select (h => "News: " + h.Value);
		Assert.Contains (ticker.text, news);
		ticker.text = "";
		Office.Wait (4.9f);
		Assert.Equal ("", ticker.text);
		Office.Wait (0.2f);
		Assert.Contains (ticker.text, news);
	}

	[Fact]
	public void MouseAtAnEdgeTurnsTheCameraWithinItsLimits () {
		Transform camera = GameObject.FindWithTag ("Player").transform;
		Office.Wait (0.5f);
		Assert.Equal (new Vector3 (0, 100, 0), camera.eulerAngles);
		Input.mousePosition = new Vector3 (Screen.width, Screen.height, 0);
		Office.Wait (0.25f);
		Assert.Equal (new Vector3 (-15, 115, 0), camera.eulerAngles);
		Office.Wait (5);
		Assert.Equal (new Vector3 (-30, 270, 0), camera.eulerAngles);
		Input.mousePosition = new Vector3 (0, 0, 0);
		Office.Wait (5);
		Assert.Equal (new Vector3 (30, 100, 0), camera.eulerAngles);
	}

	[Fact]
	public void F12RestartsOnAFreshSceneAndEscapeQuits () {
		GameController before = Controller;
		WaitForOptions ();
		Input.PressKey (KeyCode.F12);
		// A load requested during a frame happens at that frame's end, so two frames give a new
		// controller. The output is kept across the reload, which makes the newItemSound count
		// two; Escape must end the game.
		Office.Wait (2 * Office.FrameTime);
		Assert.NotSame (before, Controller);
		Assert.Null (Item);
		Assert.All (Monitors, m => Assert.Equal ("", m));
		WaitForOptions ();
		Assert.Equal (2, Sounds ("Tube plays newItemSound"));
		Assert.True (Application.isPlaying);
		Input.PressKey (KeyCode.Escape);
		Application.RunFrame (Office.FrameTime);
		Assert.False (Application.isPlaying);
	}
}
