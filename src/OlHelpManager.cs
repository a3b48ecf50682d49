/*
 * Exchanges feedback messages with the server. On each enable it fetches feedback/show/, parses at
 * most the last 15 entries into TalkData, and writes them into one colour-tagged label. Send posts
 * the input text to feedback/submit/ and reloads on success. TalkData turns one entry of date,
 * sender and message into a record.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TalkData {
	public string sender;
	public System.DateTime date;
	public string msg;
	public bool isValid;
	
	/// <summary>
	/// isValid turns true only when there are at least three elements and the date parses; invalid
	/// records are skipped by RefleshData.
	/// </summary>
	public virtual void Inti(UnityScript.Lang.Array data){
		isValid = false;
		if(data == null)
			return;
		if(data.length >= 3){
			try{
				date = System.DateTime.ParseExact(data[0] as string,"yyyy-MM-dd-HH-mm-ss", null);
				sender = data[1] as string;
				msg = data[2] as string;

				isValid = true;
			}
			catch(System.Exception e){
				Debug.Log(e);
			}
		}
	}
}

public class OlHelpManager : MonoBehaviour {
	public List<TalkData> myTalkingList;
	public UILabel displayLabel;
	public UIInput myInput;
	
	/// <summary>
	/// Static counter shared by both loops in RefleshData.
	/// </summary>
	public static int i;
	
	public  OlHelpManager(){
		myTalkingList = new List<TalkData>();
	}
	// Use this for initialization
	public virtual void OnEnable (){
		StartCoroutine(RefleshData());
	}
	
	public virtual IEnumerator RefleshData () {
		// List, label and input are cleared before the request, so a failed request leaves an
		// empty view.
		myTalkingList.Clear();
		displayLabel.text = string.Empty;
		myInput.text = string.Empty;
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("feedback/show/", form, resultHash, true));

		if(resultHash.isValid){
			UnityScript.Lang.Array rawArray = resultHash.hash["feedback"] as UnityScript.Lang.Array;
			// Starts 15 from the end, so 20 entries begin at index 5; fewer than 15 begin at 0.
			i = Mathf.Max(0, rawArray.length -15);
			while(i < rawArray.length){
				TalkData newTalkData = new TalkData();
				newTalkData.Inti(rawArray[i] as UnityScript.Lang.Array);

				if(newTalkData.isValid)
					myTalkingList.Add(newTalkData);
				++i;
			}
		}
		
		for( i = 0 ; i < myTalkingList.Count ; ++ i ){
			// GM lines are tinted cyan and all other senders yellow.
			if(myTalkingList[i].sender != "GM")
				displayLabel.text += "[ffff00]" + myTalkingList[i].sender + "[-]  ";
			else
				displayLabel.text += "[00ffff]" + myTalkingList[i].sender + "[-]  ";

			displayLabel.text += "[888888]" + myTalkingList[i].date.ToString("yy-MM-dd HH:mm:ss") +
				"[-]\n" + myTalkingList[i].msg + "\n\n";
		}
	}
	public virtual IEnumerator  Send () {
		// Empty input sends nothing.
		if(!string.IsNullOrEmpty(myInput.text)){
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			form.AddField("feedback", myInput.text);
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("feedback/submit/",form,resultHash, true));
			if(resultHash.isValid)
				StartCoroutine(RefleshData());
		}
	}
}
