/*
 * Plays a random radio clip with its caption and pauses the background audio. It then detects when
 * playback ends and reports back to GameController, which moves the state on.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class radioScript : MonoBehaviour {

	public List<AudioClip> radioSounds;

	private float radioSoundDuration;
	private float radioSoundStartTime;

	GameController controller;

	AudioSource audioSource;

	public AudioSource regularAudioSource;

	public Text radioTextActual;
	public Text radioTextShadow;

	public GameObject textCanvas;

	void Start () {
		audioSource = GetComponent<AudioSource> ();
		controller = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();
		textCanvas.SetActive (false);
	}


	void Update () {
		// Polls every frame. Once the one-shot clip has stopped while the state is RadioPlaying,
		// the message ends; RadioMessageDone changes the state, so this fires once per message.
		if (controller.currentGameState == GameState.RadioPlaying) {
			if (!audioSource.isPlaying) {
				FinishRadioMessage ();
			}
		}
	}

	public void PlayRadioMessage(string radioText){
		// Pausing rather than stopping lets the background track resume where it left off.
		regularAudioSource.Pause ();
		textCanvas.SetActive (true);
		radioSoundStartTime = Time.time;
		audioSource.PlayOneShot(GetRandomRadioClip());

		radioTextActual.text = radioText;
		radioTextShadow.text = radioText;
	}

	public void FinishRadioMessage(){
		textCanvas.SetActive (false);
		controller.RadioMessageDone ();

		regularAudioSource.UnPause ();
	}

	private AudioClip GetRandomRadioClip(){
		if (radioSounds.Count > 0) {
			// The integer Random.Range excludes its maximum, so any index from 0 to Count-1 can be
			// picked.
			int id = Random.Range (0, radioSounds.Count);
			return radioSounds [id];
		} else {
			Debug.LogWarning ("No Radio sounds!");
			return null;
		}
	}
}
