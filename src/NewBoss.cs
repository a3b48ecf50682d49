/*
 * Shows myRenderer each frame exactly when PveEventManager.haveNewBoss is true.
 */
using UnityEngine;

[System.Serializable]
public class NewBoss : MonoBehaviour
{
	public Renderer myRenderer;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		myRenderer.enabled = PveEventManager.haveNewBoss;
	}
}
