/*
 * Reads the object XML and the news-ticker XML loaded from Resources and answers three queries:
 * the options for a named object, a random object name and a random ticker line. Each query parses
 * the whole text again and uses the second top-level node as the container. The text therefore
 * needs one node, such as a declaration, before the element that holds the entries.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

public class xmlReaderScript : MonoBehaviour {

	TextAsset xmlAsset;
	TextAsset xmlTickerAsset;

	void Start () {
		xmlAsset = (TextAsset)Resources.Load ("ObjectsXml");
		xmlTickerAsset = (TextAsset)Resources.Load ("NewstickkerXml");
	}


	public objectEvent GetOptionsForObject(string objectName){
		objectEvent evt = new objectEvent (objectName);

		XmlDocument xmlDoc = new XmlDocument();
		// A null resolver keeps the parser from fetching external entities or DTDs.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xmlAsset.text);
		XmlNode objAssets = xmlDoc.FirstChild.NextSibling;

		bool didFindXmlNode = false;
		// Every child of the container must carry an objName attribute. The loop does not stop at
		// a match, so if two entries share a name, the later entry's options overwrite the earlier
		// ones.
		for (int i = 0; i < objAssets.ChildNodes.Count; i++) {
			XmlAttributeCollection objAttributes = objAssets.ChildNodes[i].Attributes;
			if (objAttributes ["objName"].Value == objectName) {
				XmlNode optionsNode = objAssets.ChildNodes [i];
				didFindXmlNode = true;
				evt.objectAssetName = objAttributes["objAssetName"].Value;

				for (int j = 0; j < optionsNode.ChildNodes.Count; j++) {
					objAttributes = optionsNode.ChildNodes[j].Attributes;

					XmlNode optionNode = optionsNode.ChildNodes [j];
					// Starts from placeholders, so an option without OptionText, RadioText or
					// MailText keeps its placeholder; child elements with other names are ignored.
					PlayerOption option = new PlayerOption(objectName);
					option.optionId = objAttributes["opId"].Value;

					for (int k = 0; k < optionNode.ChildNodes.Count; k++) {
						XmlNode currentTextNode = optionNode.ChildNodes [k];
						string nodeName = currentTextNode.Name;
						string nodeText = currentTextNode.InnerText;

						if (nodeName == "OptionText") {
							option.optionText = nodeText;
						} else if (nodeName == "RadioText") {
							option.radioText = nodeText;
						} else if (nodeName == "MailText") {
							option.mailText = nodeText;
						}
					}
					// The opId attribute decides the slot, not the element order; any other id is
					// stored in option3 and logged.
					switch (option.optionId) {
					case "1":
						evt.option1 = option;
						break;
					case "2":
						evt.option2 = option;
						break;
					case "3":
						evt.option3 = option;
						break;
					default:
						evt.option3 = option;
						Debug.LogError ("INVALID OPTION ID: " + option.optionId + " !! For object with name: " + objectName);
						break;
					}
				}
			}
		}
		// With no match, the event keeps the asset name DEFAULT and placeholder options, and the
		// tube then looks up DEFAULT.
		if (!didFindXmlNode) {
			Debug.LogError ("Object Not found: " + objectName + " !!  -Sytatix");
		}
		return evt;
	}

	public string GetRandomObjectName(){
		string r = "NONE";

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xmlAsset.text);
		XmlNode objAssets = xmlDoc.FirstChild.NextSibling;

		int childNum = objAssets.ChildNodes.Count;
		// Picks uniformly among the container's children; the integer maximum is exclusive.
		int randNum = Random.Range (0, childNum);

		XmlAttributeCollection objAttributes = objAssets.ChildNodes[randNum].Attributes;
		r = objAttributes["objName"].Value;

		return r;
	}

	public string GetRandomNewsText(){
		string r = "NONE";

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xmlTickerAsset.text);
		XmlNode tickerMessages = xmlDoc.FirstChild.NextSibling;

		int childNum = tickerMessages.ChildNodes.Count;
		int randNum = Random.Range (0, childNum);

		// InnerText joins the text of any nested elements.
		r = tickerMessages.ChildNodes [randNum].InnerText;

		return r;
	}


}
