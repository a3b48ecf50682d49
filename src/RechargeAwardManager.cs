/*
 * Loads and shows the recharge award activity. Start registers the singleton and begins
 * InitIconAndButton. That coroutine fetches accumulated spend and claimed thresholds from the
 * server, builds entries from the numeric keys of HappeningsManager.recharge_award, and then
 * starts RechargeAwardList to create one displayer row per entry. Displayers read spend and recv
 * from the singleton during Init, so both are set before the list is built. Static fields hold
 * gems and claims recorded locally.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class RechargeAward
{
	
	public int rechargeNum;
	
	public UnityScript.Lang.Array IconArray;
	public virtual  void  RechargeAwardNew ( string str  ,   UnityScript.Lang.Array array  ){
		rechargeNum = int.Parse(str);
		IconArray = array;
	}
	
}

[System.Serializable]
public class RechargeAwardManager : MonoBehaviour
{
	[System.NonSerialized]
	public static RechargeAwardManager singleTon;
	public List<RechargeAward> rechargeAwardDatas = new List<RechargeAward>();
	public Vector3 rechargeAwardPanelPosition;
	public Transform rechargeAwardRoot;
	public UITable rechargeAwardTable;
	public UIPanel rechargeAwardPanel;
	public RechargeAwardDisplayer rechargeAwardPrefab;
	public UILabel timeLable;
	public UILabel mainMesLable;
	public int spend;
	public UnityScript.Lang.Array recv = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array res = new UnityScript.Lang.Array();
	[System.NonSerialized]
	public static int tempRechargeGem;
	[System.NonSerialized]
	public static System.Collections.Generic.List<string> myTempAlreadyReceiveAward = new List<string>();
	public virtual  void  Start ( ){

		if(!singleTon)
			singleTon = this;
		else
			Destroy(this.gameObject);
		rechargeAwardPanelPosition = rechargeAwardPanel.transform.localPosition;
		StartCoroutine(InitIconAndButton ());
	}

	public static void  ClearTemp ( ){
		tempRechargeGem = 0;
	}

	public virtual  IEnumerator  InitIconAndButton ( ){
		mainMesLable.text = LocLang.GetLocString("RechargeAward_title");//Loc
		timeLable.text = LocLang.GetLocString("RechargeAward_time") + " " + HappeningsManager.activeTimerDic["RechargeAward"].startTime.ToString("yyyy.MM.dd") + "-" + HappeningsManager.activeTimerDic["RechargeAward"].endTime.ToString("yyyy.MM.dd");
		
		var form = new WWWForm();
		var resultHash = new NetDataHash();
		
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("activity/recharge/acc_state/",form,resultHash,true));
		// On an invalid result, spend and recv keep their previous values.
		if(resultHash.isValid){
			spend = int.Parse(resultHash.hash["rchg"] as string);
			// Adds gems accumulated through UpDateRechargeGem since the last ClearTemp. For
			// example, server 300 plus local 200 gives spend 500.
			spend += tempRechargeGem;
			recv = resultHash.hash["recv"] as UnityScript.Lang.Array;
		}
		rechargeAwardDatas.Clear();
		if(HappeningsManager.recharge_award != null)
		{
			foreach (System.Collections.DictionaryEntry de in (System.Collections.IEnumerable)HappeningsManager.recharge_award) 
			{
				RechargeAward newRechargeAward = new RechargeAward();
				// Only keys that parse as integers become award entries; other keys are skipped.
				if(IsNumber(de.Key.ToString()))
				{
					newRechargeAward.RechargeAwardNew(de.Key as string, de.Value as UnityScript.Lang.Array);
					rechargeAwardDatas.Add(newRechargeAward);
				}
			}
		}
		StartCoroutine (RechargeAwardList ()); 
		
	}

	/// <summary>
	/// Returns whether int.Parse succeeds, so non-numeric text or values outside the int range give
	/// false.
	/// </summary>
	public virtual  bool  IsNumber ( string number  ){
		try{
			int.Parse(number);
			return true;
		}
		catch(System.Exception ){
			return false;
		}
	}

	public virtual  IEnumerator  RechargeAwardList ( ){
		RechargeAwardDisplayer newDisplay = null;
		foreach (Transform child in rechargeAwardRoot) 
		{
			GameObject.Destroy(child.gameObject);
		}
		// Destroy takes effect at the end of the frame, so waiting one frame keeps the old rows
		// out of the table when Reposition runs.
		yield return null;
		foreach (var data in rechargeAwardDatas) 
		{
			newDisplay = (RechargeAwardDisplayer)GameObject.Instantiate(rechargeAwardPrefab);
			newDisplay.transform.parent = rechargeAwardRoot;
			newDisplay.transform.localScale = Vector3.one;
			newDisplay.transform.localPosition = Vector3.zero;
			newDisplay.Init(data);
			newDisplay.gameObject.SetActive(true);			
		}

		rechargeAwardPanel.transform.localPosition = rechargeAwardPanelPosition;
		// Zeroing the clip range's y and then x, together with the restored panel position, resets
		// the scroll view to its starting offset.
		rechargeAwardPanel.clipRange = new Vector4(rechargeAwardPanel.clipRange.x,0,rechargeAwardPanel.clipRange.z,rechargeAwardPanel.clipRange.w);
		rechargeAwardPanel.clipRange = new Vector4(0,rechargeAwardPanel.clipRange.y,rechargeAwardPanel.clipRange.z,rechargeAwardPanel.clipRange.w);		
		rechargeAwardTable.Reposition();

	}



	public static void  UpDateRechargeGem ( int rechargeGem  ){
		// Gems are accumulated only while the recharge activity exists; otherwise the amount is
		// dropped.
		if(HappeningsManager.recharge_actv == null)
			return;
		tempRechargeGem += rechargeGem;
	}

	public virtual  void  Main ( ){
	}
}
