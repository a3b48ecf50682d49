/*
 * On start, posts the player's id, token, a fixed friend id and the player version as a multipart
 * form to the insertUserFriend endpoint, then prints the error or the response text.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class InviteFriendTest : MonoBehaviour
{
	
	public virtual IEnumerator Start()
	{
		WWWForm form = new WWWForm();
		form.AddField("vo.userInfoEntity.userId", PlayerData.singleTon.playerId);
		form.AddField("vo.userInfoEntity.userToken", PlayerData.singleTon.playerToken);
		form.AddField("vo.entity.userFriendId", "4328971192");
		form.AddField("v", GlobalOption.playerVersion);
		
		Hashtable headers = form.headers;
		byte[] rawData = form.data;
		
		headers["enctype"] = "multipart/form-data";

		WWW w = new WWW(GlobalOption.serviceAd+"/userFriendStruts/insertUserFriend",rawData, headers);
		// Suspends the coroutine until the request finishes or fails.
		yield return w;
		
		if (!string.IsNullOrEmpty(w.error))
		{
			print("Invite   "+w.error);
		}
		else
		{
			print("Invite   "+w.text);
		}
	}
}
