/*
 * Builds the list of spending rewards from the static tables in HappeningsManager. Start registers
 * the first instance as singleTon, reads the spent total and the claimed tiers, and turns each
 * consume_award entry into a ConsumeAward. A coroutine then replaces the old rows with new
 * displayers and resets the panel's scroll. Static tempConsumeGem holds spending added locally
 * through UpDateConsumeGem until ClearTemp zeroes it. Displayers read spend and recv through
 * singleTon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[System.Serializable]
public class ConsumeActivityManager : MonoBehaviour {
	
	public static ConsumeActivityManager singleTon;

	public List<ConsumeAward> ConsumeAwardDatas = new List<ConsumeAward>();
	/// <summary>
	/// Tiers claimed in this session, stored as ConsumeNum strings; ConsumeAwardDisplayer adds to
	/// it and reads it, and being static it outlives this panel.
	/// </summary>
	public static List<string> myTempAlreadyReceiveAward = new List<string>();
	public Vector3 consumeAwardPanelPosition;
	public Transform consumeAwardRoot;
	public UITable consumeAwardTable;
	public UIPanel consumeAwardPanel;
	public ConsumeAwardDisplayer consumeAwardPrefab;
	public UILabel timeLable;
	public UILabel mainMesLable;
	public int spend;
	public Array recv = new Array();
	public static int tempConsumeGem = 0;
	
	// Use this for initialization
	public void Start () {

		if(!singleTon)
			singleTon = this;
		else
			Destroy(gameObject);
		// Captured before any list is built so ConsumeAwardList can restore this position on every
		// rebuild.
		consumeAwardPanelPosition = consumeAwardPanel.transform.localPosition;
		InitIconAndButton();
	}
	public static void ClearTemp(){
		tempConsumeGem = 0;
	}
	public void InitIconAndButton (){
		mainMesLable.text = LocLang.GetLocString("ConsumeAward_mainText");
		timeLable.text = LocLang.GetLocString("ConsumeAward_time")+" "+HappeningsManager.acc_consume_time.Replace("-",".").Replace("/","-");
			if(HappeningsManager.consume_actv!=null){
			if(HappeningsManager.consume_actv.ContainsKey("spend")){
					// Server total plus locally recorded gems, e.g. 300 from the server and 50
					// recorded gives 350; without a "spend" key the field keeps its previous
					// value.
					spend = int.Parse(HappeningsManager.consume_actv["spend"] as string);
					spend += tempConsumeGem;
			}
			if(HappeningsManager.consume_actv.ContainsKey("recv"))
					recv = HappeningsManager.consume_actv["recv"] as Array;
			}
			ConsumeAwardDatas.Clear();
			if(HappeningsManager.consume_award!=null){
				foreach(DictionaryEntry PayA in HappeningsManager.consume_award){
					ConsumeAward NewConsumeAward = new ConsumeAward();
					NewConsumeAward.ConsumeAwardNew(PayA.Key as string,PayA.Value as Array);
					ConsumeAwardDatas.Add(NewConsumeAward);
				}
			}
		StartCoroutine(ConsumeAwardList());
	}

	public IEnumerator ConsumeAwardList () {
		ConsumeAwardDisplayer newDisplay = null;
		foreach(Transform child in consumeAwardRoot){
			Destroy(child.gameObject);
		}
		// Destroy takes effect at the end of the frame, so waiting one frame clears the old rows
		// before new ones are added and the table repositions.
		yield return null;
		foreach(ConsumeAward Data in ConsumeAwardDatas){
			newDisplay = Instantiate(consumeAwardPrefab) as ConsumeAwardDisplayer;
			newDisplay.transform.parent = consumeAwardRoot;
			newDisplay.Init(Data);
			newDisplay.gameObject.SetActive(true);
		}
		consumeAwardPanel.transform.localPosition = consumeAwardPanelPosition;
		Vector4 tempVect4 = consumeAwardPanel.clipRange;
		float tempFloat = 0;
		tempVect4.y = tempFloat;
		consumeAwardPanel.clipRange = tempVect4;
		 tempFloat = 0;
		tempVect4 = consumeAwardPanel.clipRange;
		tempVect4.x = tempFloat;
		consumeAwardPanel.clipRange = tempVect4;
		consumeAwardTable.Reposition();
	}
	public static void UpDateConsumeGem(int consumeGem){
		if(HappeningsManager.consume_actv!=null)tempConsumeGem+=consumeGem;
	}
}
