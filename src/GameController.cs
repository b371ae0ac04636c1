/*
 * Runs the game loop as a state machine over GameState. It schedules a new object and spawns it
 * through the tube, then shows its three options on the monitors in shuffled order. A button click
 * becomes the chosen option's radio message, and after the radio reports that it has finished, the
 * option's mail is sent and the next object is scheduled. Each step waits on its own one-shot
 * timer (a flag, a start time and a wait), which Update checks against Time.time every frame.
 * Other scripts read currentGameState and call ChoseOption and RadioMessageDone to move the loop
 * on.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Phases of one object's cycle; Start is only the initial value and is left for good once the
/// first object is scheduled.
/// </summary>
public enum GameState {
	Start,
	NewObject,
	WaitingForClick,
	ClickedButton,
	RadioPlaying,
	RadioDone,
	WaitingForObject,
}

public class GameController : MonoBehaviour {

	public GameState currentGameState = GameState.Start;

	public xmlReaderScript xmlReader;

	public optionsMonitorScript option1Monitor;
	public optionsMonitorScript option2Monitor;
	public optionsMonitorScript option3Monitor;

	public radioScript radio;

	public PneumaticTubulatorScript tube;

	public NewsScreenScript newsScreen;

	private int objectsPlayed = 0;
	private int objectsPerRound = 5;

	/// <summary>
	/// Names already handed out by GetRandomNewObjectName; it only grows, so a real object name is
	/// played at most once per scene load.
	/// </summary>
	public List<string> usedObjectsNames = new List<string>();

	[SerializeField]
	public objectEvent currentEvt;

	/// <summary>
	/// Content option id (not the button number) picked by the last click; RadioMessageDone passes
	/// it on to select the mail text.
	/// </summary>
	private string chosenOption = "1";

	///////////////////////////////// delayed Object

	bool doingDelayedNewObject = false;
	/// <summary>
	/// A pending spawn fires on the first frame where Time.time exceeds start plus wait; scheduling
	/// again before then replaces the pending one, and the other three timers work the same way.
	/// </summary>
	private float delayedNewObjectStartTime;
	private float delayedNewObjectWaitTime;

	private string delayedNewObjectName;

	///////////////////////////////// Radio

	bool doingDelayedPlayRadio = false;

	private float delayedPlayRadioStartTime;
	private float delayedPlayRadioWaitTime;
	private string delayedPlayRadioText;

	///////////////////////////////// Options

	bool doingDelayedShowOptions = false;

	private float delayedShowOptionsStartTime;
	private float delayedShowOptionsWaitTime;

	/// <summary>
	/// Which content option each button's monitor currently shows; ShowOptions rewrites these and
	/// ChoseOption reads them to map a click back to content.
	/// </summary>
	private string button1AssignedOptionId = "1";
	private string button2AssignedOptionId = "2";
	private string button3AssignedOptionId = "3";

	///////////////////////////////// Mail

	bool doingDelayedMail = false;

	private float delayedMailStartTime;
	private float delayedMailWaitTime;
	private string delayedMailText;

	private string delayedMailOptionNr;

	void Start () {
		// Replaces whatever was assigned in the Inspector with the xmlReaderScript on this same
		// GameObject.
		xmlReader = GetComponent<xmlReaderScript> ();
		option1Monitor.SetNone ();
		option2Monitor.SetNone ();
		option3Monitor.SetNone ();
	}
	
	void Update () {
		// Taken on the first frame only, because InitNewObjectDelayed switches the state to
		// WaitingForObject.
		if (currentGameState == GameState.Start) {
			InitNewObjectDelayed (GetRandomNewObjectName(), 2f);
		}

		if (currentGameState == GameState.RadioDone) {
			if (!doingDelayedNewObject) {
				// The integer overload of Random.Range excludes its maximum, so the wait is a
				// whole 2, 3 or 4 seconds, unlike the float ranges used elsewhere.
				float waitTime = Random.Range (2, 5);
				InitNewObjectDelayed (GetRandomNewObjectName (), waitTime);
			}
		}
			
		// Delayed new object
		if (doingDelayedNewObject) {
			// Because the test is strictly greater-than and Time.time is fixed within a frame, a
			// timer set during this Update fires on a later frame at the earliest.
			if (Time.time > (delayedNewObjectStartTime + delayedNewObjectWaitTime)) {
				doingDelayedNewObject = false;
				InitNewObject (delayedNewObjectName);
			}
		}

		// Delayed Radio
		if (doingDelayedPlayRadio) {
			if (Time.time > (delayedPlayRadioStartTime + delayedPlayRadioWaitTime)) {
				doingDelayedPlayRadio = false;
				PlayRadio (delayedPlayRadioText);
			}
		}

		// Delayed show options
		if (doingDelayedShowOptions) {
			if (Time.time > (delayedShowOptionsStartTime + delayedShowOptionsWaitTime)) {
				doingDelayedShowOptions = false;
				ShowOptions ();
			}
		}

		// Delayed mail
		if (doingDelayedMail) {
			if (Time.time > (delayedMailStartTime + delayedMailWaitTime)) {
				doingDelayedMail = false;
				SendMail ();
			}
		}
	}

	private void InitNewObjectDelayed(string objName, float delay){
		currentGameState = GameState.WaitingForObject;

		doingDelayedNewObject = true;
		delayedNewObjectStartTime = Time.time;
		delayedNewObjectWaitTime = delay;

		delayedNewObjectName = objName;
	}

	private void PlayRadioDelayed(string radioText, float delay){

		doingDelayedPlayRadio = true;
		delayedPlayRadioStartTime = Time.time;
		delayedPlayRadioWaitTime = delay;

		delayedPlayRadioText = radioText;
	}

	private void InitShowOptionsDelayed(float delay){

		doingDelayedShowOptions = true;
		delayedShowOptionsStartTime = Time.time;
		delayedShowOptionsWaitTime = delay;
	}

	private void InitSendMailDelayed(float delay, string optionNr){

		doingDelayedMail = true;
		delayedMailStartTime = Time.time;
		delayedMailWaitTime = delay;

		delayedMailOptionNr = optionNr;

		// Fallback for an optionNr other than 1, 2 or 3, such as the NONE that ChoseOption leaves
		// for an unknown button.
		string mailText = "MISSING FROM Init";
		if (optionNr == "1") {
			mailText = currentEvt.option1.mailText;
		}
		if (optionNr == "2") {
			mailText = currentEvt.option2.mailText;
		}
		if (optionNr == "3") {
			mailText = currentEvt.option3.mailText;
		}

		// The text is resolved now, from the current event. The next object can be spawned before
		// the mail timer fires and replace currentEvt, so resolving it later could pick the wrong
		// object's text.
		delayedMailText = mailText;
	}

	private void InitNewObject(string objectName){

		print ("init obj: " + objectName);

		objectEvent evt = xmlReader.GetOptionsForObject (objectName);

		currentEvt = evt;

		// The prefab is looked up by the asset name from the XML, which can differ from the object
		// name used as the XML key.
		tube.SpawnNewItem (evt.objectAssetName);

		// Make timer for options!
		float waitTime = Random.Range(2f, 4.5f);
		InitShowOptionsDelayed (waitTime);

		objectsPlayed++;

		currentGameState = GameState.NewObject;
	}

	void ShowOptions(){
		// Entering WaitingForClick is what lets optionsButtonClick forward clicks.
		currentGameState = GameState.WaitingForClick;

		// Random.Range(1, 4) yields 1 to 3, and the rerolls below force three distinct values,
		// giving a shuffled order. Example: rolls 2, 2, 1 reroll the second until it is not 2 (say
		// 3), then keep 1, so the buttons show options 2, 3, 1.
		int option1RandomOption = Random.Range (1, 4);
		int option2RandomOption = Random.Range (1, 4);
		int option3RandomOption = Random.Range (1, 4);

		while(option2RandomOption == option1RandomOption){
			option2RandomOption = Random.Range (1, 4);
		}

		while(option3RandomOption == option1RandomOption || option3RandomOption == option2RandomOption){
			option3RandomOption = Random.Range (1, 4);
		}

		switch (option1RandomOption) {
		case 1:
			button1AssignedOptionId = "1";
			option1Monitor.SetText (currentEvt.option1.optionText);
			break;
		case 2:
			button1AssignedOptionId = "2";
			option1Monitor.SetText (currentEvt.option2.optionText);
			break;
		case 3:
			button1AssignedOptionId = "3";
			option1Monitor.SetText (currentEvt.option3.optionText);
			break;
		default:
			button1AssignedOptionId = "1";
			option1Monitor.SetText (currentEvt.option1.optionText);
			break;
		}

		switch (option2RandomOption) 
		{
		case 1:
			button2AssignedOptionId = "1";
			option2Monitor.SetText (currentEvt.option1.optionText);
			break;
		case 2:
			button2AssignedOptionId = "2";
			option2Monitor.SetText (currentEvt.option2.optionText);
			break;
		case 3:
			button2AssignedOptionId = "3";
			option2Monitor.SetText (currentEvt.option3.optionText);
			break;
		default:
			button2AssignedOptionId = "1";
			option2Monitor.SetText (currentEvt.option1.optionText);
			break;
		}
		switch (option3RandomOption) 
		{
		case 1:
			button3AssignedOptionId = "1";
			option3Monitor.SetText (currentEvt.option1.optionText);
			break;
		case 2:
			button3AssignedOptionId = "2";
			option3Monitor.SetText (currentEvt.option2.optionText);
			break;
		case 3:
			button3AssignedOptionId = "3";
			option3Monitor.SetText (currentEvt.option3.optionText);
			break;
		default:
			button3AssignedOptionId = "1";
			option3Monitor.SetText (currentEvt.option1.optionText);
			break;
		}
	}

	void SendMail(){
		newsScreen.NewMail (delayedMailText, delayedMailOptionNr);
	}

	public void ChoseOption(string optionId){
		// Leaving WaitingForClick makes any further click play the error sound until the next
		// options appear.
		currentGameState = GameState.ClickedButton;

		string radioText = "";
		// Reset so an unexpected button id selects no option; radioText then stays empty.
		chosenOption = "NONE";

		// Maps the button to content. With the order 2, 3, 1 from ShowOptions, clicking button "1"
		// chooses option "2".
		switch(optionId){
		case "1":
			chosenOption = button1AssignedOptionId;
			break;
		case "2":
			chosenOption = button2AssignedOptionId;
			break;
		case "3":
			chosenOption = button3AssignedOptionId;
			break;
		}

		switch (chosenOption) {
		case "1":
			radioText = currentEvt.option1.radioText;
			break;
		case "2":
			radioText = currentEvt.option2.radioText;
			break;
		case "3":
			radioText = currentEvt.option3.radioText;
			break;
		}

		option1Monitor.SetLogo ();
		option2Monitor.SetLogo ();
		option3Monitor.SetLogo ();

		float waitTime = Random.Range(2f, 4.5f);
		PlayRadioDelayed (radioText, waitTime);
	}

	public void RadioMessageDone(){
		print("radio done");
		// RadioDone stops radioScript's end-of-playback polling, and the next Update schedules a
		// new object, so the mail and new-object timers run side by side.
		currentGameState = GameState.RadioDone;

		float waitTime = Random.Range (2f, 4.5f);
		InitSendMailDelayed (waitTime, chosenOption);
	}

	private void PlayRadio(string radioText){
		radio.PlayRadioMessage (radioText);
		// radioScript polls for the end of playback only while the state is RadioPlaying.
		currentGameState = GameState.RadioPlaying;
	}

	/// <summary>
	/// Draws random names up to 1000 times, skipping used ones, and records the first new one. When
	/// every draw hits a used name, it returns the marker string, which is not recorded.
	/// </summary>
	private string GetRandomNewObjectName(){
		string n = "NONE";
		for (int i = 0; i < 1000; i++) {
			n = xmlReader.GetRandomObjectName ();
			if (!usedObjectsNames.Contains (n)) {
				usedObjectsNames.Add (n);
				return n;
			}
		}
		return "ALL WERE USED";
	}
}
