/*
 * Keeps the ten most recent announcements and plays them in an endless loop. A new label is
 * spawned from the prefab at the start point whenever the previous label has moved far enough.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class HeadTextManager : MonoBehaviour
{
	public static HeadTextManager singleTon;

	public Transform birthPos;
	public Transform deathPos;
 	 	
	public List<HeadTextData> flyItemDatas = new List<HeadTextData>();
	public int lastFlyStrIndex;
	
	public HeadTextItem itemPrefab;
	public HeadTextItem lastItem;
	
	public void Awake (){
		singleTon=this;
	}
	
 	 	
	
	public  void Update (){
		if(!lastItem || lastItem.canFlyNext)
			if(flyItemDatas.Count>0){
						// The index is advanced before use and wraps to 0, so with three entries
						// it runs 1, 2, 0, 1.
						lastFlyStrIndex++;
						if(lastFlyStrIndex>=flyItemDatas.Count)lastFlyStrIndex=0;
						lastItem =GameObject.Instantiate(itemPrefab) as HeadTextItem;
						lastItem.myTF.parent = itemPrefab.myTF.parent;
						lastItem.myTF.localPosition =
						birthPos.localPosition;
						lastItem.myTF.localScale = itemPrefab.myTF.localScale;
						lastItem.Inti(flyItemDatas[lastFlyStrIndex]);
						lastItem.gameObject.SetActive (true);
			}
		
	}
	
	public static void PushJson (string data){
		if(!singleTon) return;
		Hashtable hash= JSON.ParseJSON(data);
		singleTon.InsertAText(hash);
	}

	
	
	public virtual void InsertAText (Hashtable data){
		
 	 		
		// At ten entries the oldest is dropped before the new one is added, so the list never
		// exceeds ten.
		if(flyItemDatas.Count>=10)flyItemDatas.RemoveAt(0);
		
		HeadTextData newHead = new HeadTextData();
		newHead.Inti(data);
		flyItemDatas.Add(newHead);
	}

	
	
	public void Main (){}
}
