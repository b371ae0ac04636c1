/*
 * Holds the texts for one choice offered for an object: the button label, the radio message and
 * the mail.
 */
using UnityEngine;

[System.Serializable]
public struct PlayerOption {
	public string objectName;

	public string optionId;  // 1, 2, 3

	public string optionText;
	public string radioText;
	public string mailText;

	// Empty version
	public PlayerOption(string name){
		objectName = name;
		optionId = "-1";
		optionText = "MISSING TEXT";
		radioText = "MISSING TEXT";
		mailText = "MISSING TEXT";
	}

	// Filled version
	public PlayerOption(string name, string opId, string opText, string radioTxt, string mailTxt){
		objectName = name;
		optionId = opId;
		optionText = opText;
		radioText = radioTxt;
		mailText = mailTxt;
	}
}
