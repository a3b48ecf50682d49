/*
 * Shows myRenderer each frame exactly when GiftManager.haveGift is true.
 */
using UnityEngine;

[System.Serializable]
public class NewGift : MonoBehaviour
{
	public Renderer myRenderer;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		myRenderer.enabled = GiftManager.haveGift;
	}
}
