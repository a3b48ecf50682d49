/*
 * Scrolls one chat line and its sender across the menu screen and signals the manager when the
 * next line may start. It is destroyed past the end point, or at once in any scene other than
 * "Menu".
 */
using UnityEngine;

[System.Serializable]
public class HeadWordTextItem : MonoBehaviour
{
	public HeadWordTextData myData;
	
	public UILabel myLabel;
	
	public Transform myTF;
	public float myFlySpeed;
	
	public BoxCollider myCol;
	
	
	
	public float myLength;
	
	public bool canFlyNext;
	
	public void Inti (HeadWordTextData data){
		myData = data;
		// The sender name is wrapped in NGUI colour tags, which show it in yellow.
		myLabel.text = data.myStr+"(By:"+"[ffff00]"+data.myname+"[-]"+")";

		
		myLength = 18*myLabel.relativeSize.x;
		
		myCol.size=new Vector3( myLength,myCol.size.y,myCol.size.z);
		myCol.center=new Vector3( myLength/2,myCol.center.y,myCol.center.z);
		
	}
	
	public  void Update (){
		myTF.localPosition=new Vector3 (myTF.localPosition.x-Mathf.Min (0.25f,Time.deltaTime)*myFlySpeed,myTF.localPosition.y,myTF.localPosition.z);
		
		if(!canFlyNext && myLength!=0)
			if(myTF.localPosition.x+myLength<HeadWordTextManager.singleTon.birthPos.localPosition.x-30)
				canFlyNext=true;
		
		if(myTF.localPosition.x+myLength<HeadWordTextManager.singleTon.deathPos.localPosition.x){
			// Each finished line removes the first queued entry and steps the manager's index back
			// by one, so the index still points at the same next entry.
			HeadWordTextManager.singleTon.lastFlyStrIndex--;
			HeadWordTextManager.flyItemDatas.RemoveAt(0);
			GameObject.Destroy(gameObject );
		}

		
		if(Application.loadedLevelName!="Menu"){
			GameObject.Destroy(gameObject);
		}
	}
	

	

	
	public void Main (){}
}
