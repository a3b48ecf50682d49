/*
 * Moves one announcement label leftward, tells HeadTextManager when the next label may start,
 * destroys itself past the end point, and opens the item popup when clicked.
 */
using UnityEngine;

[System.Serializable]
public class HeadTextItem : MonoBehaviour
{
	public HeadTextData myData;

	public UILabel myLabel;

	public Transform myTF;
	public float myFlySpeed;

	public BoxCollider myCol;

	
	
	public float myLength;
	
	public bool canFlyNext;
	
	public void Inti (HeadTextData data){
		myData = data;
		myLabel.text = data.GetFinalText();
 	 		
		// The collider width and centre follow the label width, so the whole text from x 0 to
		// myLength is clickable.
		myLength = 16*myLabel.relativeSize.x;
		
		myCol.size=new Vector3( myLength,myCol.size.y,myCol.size.z);
		myCol.center=new Vector3( myLength/2,myCol.center.y,myCol.center.z);
		
	}
	
	public  void Update (){
		// Each frame's step is capped at 0.25 s, so at speed 100 a one-second stall moves the
		// label 25 units, not 100.
		myTF.localPosition=new Vector3 (myTF.localPosition.x-Mathf.Min (0.25f,Time.deltaTime)*myFlySpeed,myTF.localPosition.y,myTF.localPosition.z);
		
		// The next label may start once this one's right edge is 100 units left of the start
		// point.
		if(!canFlyNext && myLength!=0)
			if(myTF.localPosition.x+myLength<HeadTextManager.singleTon.birthPos.localPosition.x-100)
				canFlyNext=true;
		
		if(myTF.localPosition.x+myLength<HeadTextManager.singleTon.deathPos.localPosition.x)
			GameObject.Destroy(gameObject );
	}
	
	
	
	public  void OnClick (){
		if(myData.item && myData.item.isValid){
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallEquipDisplayer(myData.item,"OK");
		}
	}

	
	

	
	public void Main (){}
}
