using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the friend, helper and inviter lists the server sends, and sends friend invites. One
/// instance survives scene loads.
/// </summary>
[System.Serializable]
public class FriendManager : MonoBehaviour {
	public static FriendManager singleTon;
	[System.NonSerialized]
	public static bool newFriendInvite;
	
	public List<FriendData> friendList = new List<FriendData>();
	public List<FriendData> inviterList = new List<FriendData>();
	// Helpers fetched once and used up one by one; a new player starts with none.
	public List<FriendData> helpersCache = new List<FriendData>();
	// The last list turned into FriendData, for the screens to lay out.
	public List<FriendData> newResultFriendList = new List<FriendData>();
	// The daily PvP award by rank range, keys "min-max", values [[type, amount], ...].
	public Hashtable newResultReward = new Hashtable();
	
	public virtual void Awake(){
		if(!singleTon){
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		}else if(singleTon != this)
			Destroy(gameObject);
	}
	
	/// <summary>
	/// Turns a list reply into friends: "list" holds one player table per uid. A reply that
	/// also brings "reward" replaces the PvP award table.
	/// </summary>
	public virtual List<FriendData> HashToFriendsNew(Hashtable hash){
		newResultFriendList = new List<FriendData>();
		if(hash["list"] is Hashtable){
			foreach(DictionaryEntry de in hash["list"] as Hashtable){
				FriendData fd = new FriendData();
				fd.ImportFriendDataNew(de.Key as string, de.Value as Hashtable);
				newResultFriendList.Add(fd);
			}
		}
		if(hash["reward"] is Hashtable)	newResultReward = hash["reward"] as Hashtable;
		return newResultFriendList;
	}
	
	/// <summary>
	/// Fetches the helpers only when none are left in the cache; newResultFriendList then holds
	/// the cached helpers.
	/// </summary>
	public virtual IEnumerator GetHelpersNew(){
		if(helpersCache.Count == 0){
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("friend/helpers/", form, resultHash, true));
			if(resultHash.isValid)	helpersCache = HashToFriendsNew(resultHash.hash);
		}
		newResultFriendList = new List<FriendData>(helpersCache);
	}
	
	public virtual void RemoveFriendFromCache(FriendData fd){
		helpersCache.Remove(fd);
	}
	
	/// <summary>
	/// "list" holds the friends and "apply" the players who invited this one.
	/// </summary>
	public virtual IEnumerator GetFriendsNew(){
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("friend/list/", form, resultHash, true));
		if(resultHash.isValid){
			friendList = HashToFriendsNew(resultHash.hash);
			inviterList = new List<FriendData>();
			if(resultHash.hash["apply"] is Hashtable){
				foreach(DictionaryEntry de in resultHash.hash["apply"] as Hashtable){
					FriendData fd = new FriendData();
					fd.ImportFriendDataNew(de.Key as string, de.Value as Hashtable);
					inviterList.Add(fd);
				}
			}
			newFriendInvite = inviterList.Count > 0;
		}
	}
	
	public virtual IEnumerator SendInvite(FriendData fd){
		WWWForm form = new WWWForm();
		form.AddField("fid", fd.userID);
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("friend/invite/", form, resultHash, true));
	}
	
	/// <summary>
	/// The friend leaves the list only once the server has removed him.
	/// </summary>
	public virtual IEnumerator RemoveFriend(FriendData fd){
		WWWForm form = new WWWForm();
		form.AddField("fid", fd.userID);
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("friend/remove/", form, resultHash, true));
		if(resultHash.isValid)	friendList.Remove(fd);
	}
}
