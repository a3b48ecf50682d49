/*
 * Shows player chat lines one after another, in the "Menu" scene only. Lines queue in a static
 * list and each plays once, in order. The list is emptied whenever another scene is active. The
 * static fristInGame flag records that a line has ever arrived.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HeadWordTextManager : MonoBehaviour
{
	public static HeadWordTextManager singleTon;
	
	public Transform birthPos;
	public Transform deathPos;
	
	public static List<HeadWordTextData> flyItemDatas = new List<HeadWordTextData>();
	public int lastFlyStrIndex;
	
	public HeadWordTextItem itemPrefab;
	public HeadWordTextItem lastItem;
 	 	
	public GameObject wordTextBg;
	public float wordTextBgDisappear;
	
	[System.NonSerialized]
	public static bool fristInGame;	
	
	public void Awake (){
		singleTon=this;
	}

	public  void Start (){
		if(Application.loadedLevelName=="Menu"){
			wordTextBg.SetActive(true);
			wordTextBgDisappear=0;
			// At start, the background is hidden only when no line has arrived yet and the queue
			// is empty.
			if(!fristInGame)
				if(flyItemDatas.Count==0)
					wordTextBg.SetActive(false);
		}
		else
			wordTextBg.SetActive(false);
	}
	
	
	public  void Update (){
		if(Application.loadedLevelName!="Menu") return;
		if(!lastItem || lastItem.canFlyNext)
			if(flyItemDatas.Count>0 && lastFlyStrIndex<flyItemDatas.Count){
						lastItem =GameObject.Instantiate(itemPrefab) as HeadWordTextItem;
						lastItem.myTF.parent = itemPrefab.myTF.parent;
						lastItem.myTF.localPosition =
						birthPos.localPosition;
						lastItem.myTF.localScale = itemPrefab.myTF.localScale;
						lastItem.Inti(flyItemDatas[lastFlyStrIndex]);
						lastItem.gameObject.SetActive (true);
						lastFlyStrIndex++;
			}
 	 		
	}
 	 	 	
 	 	
	
	public  void LateUpdate (){
		if(Application.loadedLevelName!="Menu"){
			wordTextBg.SetActive(false);
			flyItemDatas.Clear ();
		}
		else

			wordTextBg.SetActive(true);
		
	}

	public  void WordSayText (string str,string name){
		// New lines are rejected outside the menu or once more than 50 are queued, so the queue
		// holds at most 51.
		if(Application.loadedLevelName!="Menu"||flyItemDatas.Count>50)return;
			
		
		
		HeadWordTextData newHead = new HeadWordTextData();
		newHead.Inti(str,name);
		flyItemDatas.Add(newHead);
		
 	 	 	
		wordTextBgDisappear=0;
		if(!fristInGame)fristInGame=true;
	}
	
	
	public void Main (){}
}
