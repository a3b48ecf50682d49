/*
 * Hides the marker below player level 4; otherwise shows it while either free gacha timer is at or
 * below zero.
 */
using UnityEngine;

[System.Serializable]
public class NewFreeGacha : MonoBehaviour
{
	public Renderer myRenderer;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		if(PlayerData.singleTon.playerLevel<4)myRenderer.enabled = false;
		else myRenderer.enabled = (!(Timer.singleTon.freegacha[0]>0))||(!(Timer.singleTon.freegacha[1]>0));
	}
}
