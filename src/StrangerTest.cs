/*
 * On start, posts the player's id, token, vo.strange set to 3 and the version to the
 * userInfoStrangeFriend.action endpoint, then prints the error or the response text.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StrangerTest : MonoBehaviour
{
	
	public virtual IEnumerator Start()
	{
		WWWForm form = new WWWForm();
		form.AddField("vo.entity.userId", PlayerData.singleTon.playerId);
		form.AddField("vo.entity.userToken", PlayerData.singleTon.playerToken);
		form.AddField("vo.strange", 3);
		form.AddField("v", GlobalOption.playerVersion);
		
		Hashtable headers = form.headers;
		byte[] rawData = form.data;
		
		headers["enctype"] = "multipart/form-data";

		WWW w = new WWW(GlobalOption.serviceAd+"/userInfoStruts/userInfoStrangeFriend.action",rawData, headers);
		// Suspends the coroutine until the request finishes or fails.
		yield return w;
		
		if (!string.IsNullOrEmpty(w.error))
		{
			print("Strange   "+w.error);
		}
		else
		{
			print("Strange   "+w.text);
		}
	}
}
