/*
 * Debug screen for JSONUtils: the upper text field holds input JSON, Parse turns it into a
 * Hashtable, logs its keys and writes it back as JSON below, and Serialize builds a fixed nested
 * Hashtable and shows its JSON.
 */
using UnityEngine;
using System.Collections;

public class JSONTest : MonoBehaviour {
	public string textBefore="";
	public string textAfter="";
	int i,j;
	
	public void OnGUI() {
		// GUI.TextField returns the edited text, so assigning it back keeps typed input between
		// frames.
		textBefore  = GUI.TextField(new Rect(0, 0, Screen.width, 0.45f*Screen.height),textBefore );
		if (GUI.Button (new Rect (0,0.45f*Screen.height,0.5f*Screen.width,0.1f*Screen.height), "Parse"))
		{
			var item = JSONUtils.ParseJSON (textBefore);
			Debug.Log ("Keys : " + item.Keys.Count );

			foreach(DictionaryEntry key in item)
				print(key.Key);
			
			textAfter = JSONUtils.HashtableToJSON (item);
		}
		if (GUI.Button (new Rect (0.5f*Screen.width,0.45f*Screen.height,0.5f*Screen.width,0.1f*Screen.height), "Serialize"))
			SerializeObject ();
		
		// The return value is discarded, so the lower field only displays textAfter.
		GUI.TextField(new Rect(0, 0.55f*Screen.height, Screen.width, 0.45f*Screen.height),textAfter );
	}
	
	public void SerializeObject () {
		Hashtable h1 = new Hashtable ();
		h1.Add ("ID", "001");
		Hashtable hh1 = new Hashtable ();
		hh1.Add ("Name", "Sample Person");
		hh1.Add ("Age", 25);
		hh1.Add ("Sex", "???");
		// A nested Hashtable and a UnityScript array give an object inside an object and a list in
		// the output.
		UnityScript.Lang.Array a = new UnityScript.Lang.Array();
		a.Add ("Small Song");
		a.Add ("Big Song");
		a.Add ("Old Song");
		hh1.Add ("Wife" , a);
		h1.Add ("Data",hh1);
		
		textAfter = JSONUtils.HashtableToJSON (h1);
	}
}
