/*
 * Turns a mouse click on a button object into a choice. It passes its buttonNumber to
 * GameController only while the game is waiting for a click, and otherwise plays an error sound.
 */
using UnityEngine;

public class optionsButtonClick : MonoBehaviour {

	public string buttonNumber; // 1, 2 or 3

	AudioSource audioSource;
	public AudioClip clickSound;
	public AudioClip errorClickSound;

	GameController controller;

	public objectEvent loadedEvt;

	bool didTest = false;

	// Use this for initialization
	void Start () {
		// Sounds play through the AudioSource on the object tagged Player, not on the button.
		audioSource = GameObject.FindWithTag ("Player").GetComponent<AudioSource> ();
		controller = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();
	}
	
	void OnMouseDown () {
		print ("button cliked");
		if (controller.currentGameState == GameState.WaitingForClick) {
			audioSource.PlayOneShot (clickSound, 1);
			controller.ChoseOption (buttonNumber);
		} else {
			audioSource.PlayOneShot (errorClickSound, 1);

		}
	}
}
