/*
 * Groups an object's name, its prefab asset name and its three options.
 */
using UnityEngine;

[System.Serializable]
public struct objectEvent {
	public string objectName;
	public string objectAssetName;

	public PlayerOption option1;
	public PlayerOption option2;
	public PlayerOption option3;

	public objectEvent(string name){
		objectName = name;

		// One placeholder is copied by value into all three slots, so later changes to one slot
		// leave the others alone.
		PlayerOption opt = new PlayerOption ("DEFAULT");
		objectAssetName = "DEFAULT";

		option1 = opt;
		option2 = opt;
		option3 = opt;
	}
}
