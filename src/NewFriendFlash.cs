/*
 * While FriendManager.newFriendInvite is set, pulses the sprite between 0.5 and 0.7 grey, or holds
 * it at 0.5 while TurtManager.displaying.
 */
using UnityEngine;

[System.Serializable]
public class NewFriendFlash : MonoBehaviour
{
	public Renderer mySprite;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		if(FriendManager.newFriendInvite)
		{
			if(TurtManager.displaying)mySprite.material.color = new Color(0.5f,0.5f,0.5f,1);
			else mySprite.material.color = Color.Lerp(new Color(0.5f,0.5f,0.5f,1),new Color(0.7f,0.7f,0.7f,1),Mathf.Sin(Time.timeSinceLevelLoad*6));
		}
	}
}
