/*
 * From level 4, while either free gacha timer has run out, pulses the sprite between 0.5 and 0.7
 * grey, or holds it at 0.5 while TurtManager.displaying.
 */
using UnityEngine;

[System.Serializable]
public class NewFreeGachaFlash : MonoBehaviour
{
	public Renderer mySprite;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		if(PlayerData.singleTon.playerLevel<4)return;
		if((Timer.singleTon.freegacha[0]<=0)||(!(Timer.singleTon.freegacha[1]>0)))
		{
			if(TurtManager.displaying)mySprite.material.color = new Color(0.5f,0.5f,0.5f,1);
			else mySprite.material.color = Color.Lerp(new Color(0.5f,0.5f,0.5f,1),new Color(0.7f,0.7f,0.7f,1),Mathf.Sin(Time.timeSinceLevelLoad*6));
		}
	}
}
