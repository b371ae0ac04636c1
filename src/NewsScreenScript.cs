/*
 * Shows a news ticker that switches to a random line from the XML reader every five seconds, and
 * displays mail text sent by GameController with a sound.
 */
using UnityEngine;

using UnityEngine.UI;

public class NewsScreenScript : MonoBehaviour {

	GameController controller;

	public Text tickerTextActual;

	public Text mailTextActual;

	private AudioSource audioSource;
	public AudioClip mailSound;

	private string currentNewsText;
	/// <summary>
	/// Starting far in the past makes the first Update show a ticker line at once instead of after
	/// five seconds.
	/// </summary>
	private float currentTextStartTime = -100f;
	private float textShowDuration = 5f;

	void Start () {
		controller = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();
		audioSource = GetComponent<AudioSource> ();
	}
	

	void Update () {
		if (Time.time > (currentTextStartTime + textShowDuration)) {
			currentTextStartTime = Time.time;
			string newText = controller.xmlReader.GetRandomNewsText ();
			SetTickerText (newText);
		}
	}

	private void SetTickerText(string text){
		string fullText = "News: " + text;
		tickerTextActual.text = fullText;
	}

	public void NewMail(string mailText, string optionNr){
		mailTextActual.text = mailText;

		audioSource.PlayOneShot (mailSound);
	}
}
