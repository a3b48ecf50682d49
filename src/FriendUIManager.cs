using UnityEngine;
using System.Collections;

/// <summary>
/// The friends screen: lists the friends from the server, shows a friend's army and removes a
/// friend.
/// </summary>
[System.Serializable]
public class FriendUIManager : MonoBehaviour {
	public static FriendUIManager singleTon;
	public Transform friendRoot;
	public UITable friendRootTable;
	public FriendRemoveDisplayer friendPrefab;
	
	public virtual void Awake(){
		singleTon = this;
	}
	
	public virtual IEnumerator Start(){
		yield return StartCoroutine(FriendManager.singleTon.GetFriendsNew());
		StartCoroutine(Reflesh());
	}
	
	public virtual IEnumerator Reflesh(){
		foreach(Transform child in friendRoot)
			Destroy(child.gameObject);
		// Destroy takes effect at the end of the frame, so the old rows leave before the layout.
		yield return null;
		foreach(FriendData fd in FriendManager.singleTon.friendList){
			FriendRemoveDisplayer newDisplayer = Instantiate(friendPrefab) as FriendRemoveDisplayer;
			newDisplayer.transform.parent = friendRoot;
			newDisplayer.Inti(fd);
			newDisplayer.gameObject.SetActive(true);
		}
		friendRootTable.Reposition();
	}
	
	public virtual void InstaSpyFriend(FriendData fd){
		StartCoroutine(FriendUnitsDisplayer.singleTon.SetDisplay(true, fd));
	}
	
	public virtual void InstaremoveFriend(FriendData fd){
		StartCoroutine(RemoveFriend(fd));
	}
	
	public virtual IEnumerator RemoveFriend(FriendData fd){
		yield return StartCoroutine(FriendManager.singleTon.RemoveFriend(fd));
		StartCoroutine(Reflesh());
	}
}
