/*
 * Looks up a prefab by exact name in a list filled in the Inspector; the first match wins, and a
 * miss logs a message and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectsContainerScript : MonoBehaviour {

	public List<GameObject> objects;
	
	public GameObject GetObject(string objectName){

		for (int i = 0; i < objects.Count; i++) {
			if (objects [i].name == objectName) {
				return objects [i];
			}
		}

		print ("Object with name " + objectName + " not found in objectsContainerScript");
		return null;
	}
}
