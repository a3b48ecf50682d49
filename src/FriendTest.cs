/*
 * On start, posts the player's id, token and version as a multipart form to the
 * getUserFriendInfo.action endpoint, then prints the error or the response body.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FriendTest : MonoBehaviour
{
	
	public virtual IEnumerator Start()
	{
		WWWForm form = new WWWForm();
		form.AddField("vo.userInfoEntity.userId", PlayerData.singleTon.playerId);
		form.AddField("vo.userInfoEntity.userToken", PlayerData.singleTon.playerToken);
		form.AddField("v", GlobalOption.playerVersion);
		Hashtable headers = form.headers;
		byte[] rawData = form.data;

		headers["enctype"] = "multipart/form-data";

		WWW w = new WWW(GlobalOption.serviceAd+"/userFriendStruts/getUserFriendInfo.action",rawData, headers);
		// Suspends the coroutine until the request finishes or fails.
		yield return w;
		
		if (!string.IsNullOrEmpty(w.error))
		{
			print("Friend   "+w.error);
		}
		else
		{
			print("Friend   "+w.text);
		}
	}
}
