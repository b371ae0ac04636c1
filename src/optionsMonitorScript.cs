/*
 * Switches one option screen between three looks: the option text with a sound, the logo, or
 * blank.
 */
using UnityEngine;

using UnityEngine.UI;

public class optionsMonitorScript : MonoBehaviour {

	public Text optionTextActual;
	public GameObject logoObj;

	public AudioClip newTextSound;
	AudioSource audioSource;

	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetText(string optionText){
		// Text and logo never show together; each setter turns on one of them at most.
		optionTextActual.gameObject.SetActive (true);
		logoObj.SetActive (false);

		optionTextActual.text = optionText;

		audioSource.PlayOneShot (newTextSound);
	}

	public void SetLogo(){
		optionTextActual.gameObject.SetActive (false);
		logoObj.SetActive (true);
	}

	public void SetNone(){
		optionTextActual.gameObject.SetActive (false);
		logoObj.SetActive (false);
	}
}
