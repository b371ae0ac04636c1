/*
 * Spawns the prefab for the current object at a fixed point, removes the previous item and plays
 * an arrival sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class PneumaticTubulatorScript : MonoBehaviour {

	public GameObject spawnPosition;

	public objectsContainerScript objContainer;

	private GameObject lastItem;

	private GameController controller;

	AudioSource audioSource;
	public AudioClip newItemSound;

	private List<GameObject> itemObjs = new List<GameObject>();

	void Start () {
		controller = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();
		audioSource = GetComponent<AudioSource> ();
	}
	

	void Update () {
		
	}

	public void SpawnNewItem(string objName){
		audioSource.PlayOneShot (newItemSound);
	
		// Only the last spawned item is removed; itemObjs keeps references to all earlier items as
		// well.
		Destroy (lastItem);

		// GetObject matches the prefab name exactly against the asset name from the XML.
		GameObject newObj = (GameObject) Instantiate(objContainer.GetObject(objName), spawnPosition.transform.position, spawnPosition.transform.rotation);

		lastItem = newObj;

		itemObjs.Add (newObj);
	}
}
