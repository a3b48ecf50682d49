/*
 * Mirrors FriendManager.newFriendInvite onto myRenderer. After a one-frame check in Start, the
 * component destroys itself unless alwaysTest keeps it updating every frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NewFriendWarning : MonoBehaviour
{
	public Renderer myRenderer;
	public bool alwaysTest;
	
	public virtual IEnumerator Start()
	{
		yield return null;
		if(FriendManager.newFriendInvite)myRenderer.enabled = true;
		else myRenderer.enabled = false;
		if(!alwaysTest)Destroy(this);
	}
	
	public virtual void Update()
	{
		myRenderer.enabled = FriendManager.newFriendInvite;
	}
}
