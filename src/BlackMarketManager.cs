/*
 * Runs the equipment draw shop: it charges the player for a chosen draw level, asks the server for
 * the results and shows them on a reveal screen. BuildAEquip picks a price and request key per
 * level, sets youCanContinue to the number of items it expects, posts to "equip/draw/" and
 * collects the results in newEqArray. GotoAnimationStaff(true) shows them only if that count
 * matches. GotoAnimationStaff swaps the shop UI and the reveal objects behind a loading animation,
 * and going back rebuilds the shop list through RefleshPlayerShop. Awake must run first, because
 * it stores the singleton and the positions that later calls restore.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public class BlackMarketManager : MonoBehaviour
{
	public static BlackMarketManager singleTon;
	
	/// <summary>
	/// Indexed by the draw level 0 to 4 passed to BuildAEquip.
	/// </summary>
	public static int[] equipPrice=new int[5];
	/// <summary>
	/// Multiplies the price on a first draw; only index 3 is read here, so a price of 300 charges
	/// (int)(-300*0.5) = -150 gems.
	/// </summary>
	public static float[] equipFirstDrawCut=new float[]{1,1,0,0.5f,0};
	/// <summary>
	/// First draws left per level; one is taken off after every paid draw at that level.
	/// </summary>
	public static int[] equipHaveFirstDraw=new int[5];
	
	/// <summary>
	/// Holds the last draw's results: the first imported equip for "parts" or "teqps" entries, and
	/// a {type, awd} string pair for anything else.
	/// </summary>
	public Array newEqArray;
	public EquipInstance newEq;
	
	public GameObject[] UIStaff;
	public GameObject[] animationStaff;
	public GameObject oneCreatGroup;
	public GameObject mutiCreatGroup;
	public GameObject sixCreatGroup;
	public CreatDisplayer oneCreatDisplayer;
	public CreatDisplayer[] mutiCreatDisplayer;
	public CreatDisplayer[] sixCreatDisplayer;
	
	/// <summary>
	/// Number of items the current draw expects (1, 9 or 6); ReturnFromAnim and the return and
	/// buy-more buttons need it at zero.
	/// </summary>
	public float youCanContinue;
	/// <summary>
	/// Level of the last draw, which BuyAgain repeats; -1 hides buy-more and centres the return
	/// button.
	/// </summary>
	public int lastBuy;
	public GameObject buyMoreButton;
	
	public GameObject returnButton;
	public GameObject openAllButton;
	public float returnButtonPosX;
	public bool purchaseNeedManualOpen;
	
	public ParticleEmitter sparkEmiter;

	public void Awake()
	{
		singleTon = this;
		// RefleshPlayerShop puts the panel back at this position after each rebuild, so it must be
		// captured before that coroutine starts.
		buyItemPanelPosition = buyItemPanel.transform.localPosition;
		returnButtonPosX = returnButton.transform.localPosition.x;
		
		StartCoroutine(RefleshPlayerShop());
	}
	public void Update()
	{
		if(animationStaff[0].activeSelf)
		{
			buyMoreButton.SetActive(youCanContinue==0&&lastBuy!=-1);
			returnButton.SetActive(youCanContinue==0);
			openAllButton.SetActive(youCanContinue>1&&purchaseNeedManualOpen);
			
			// When buy-more is visible, return keeps its original x beside it; otherwise it moves
			// to x = 0.
			if(lastBuy!=-1)
			{
				Vector3 tempPos=returnButton.transform.localPosition;
				tempPos.x=returnButtonPosX;
				returnButton.transform.localPosition = tempPos;
			}
			else 
			{
				Vector3 tempPos=returnButton.transform.localPosition;
				tempPos.x=0;
				returnButton.transform.localPosition = tempPos;
			}
		}
	}
	public IEnumerator BuildAEquip(int levelIndex)
	{
		// Stored before the charge, so BuyAgain retries this level even after a failed charge.
		lastBuy=levelIndex;
		newEqArray = new Array();
		newEq = null;
		// Stays null when the charge fails, which skips the server request entirely.
		string key = null;
		if(levelIndex==0)
		{
			if(PlayerData.singleTon.AddOrConsumeMoney(-equipPrice[0]))
			{
				key = "money";
				purchaseNeedManualOpen = false;
				youCanContinue = 1;
			}
		}
		else if(levelIndex==1)
		{
			if(PlayerData.singleTon.AddOrConsumeMoney(-equipPrice[1]))
			{
				key = "money9";
				purchaseNeedManualOpen = false;
				youCanContinue = 9;
			}
		}
		else if(levelIndex==2)
		{
			// A free gem draw (its timer run out) skips the charge only while no first draw remains
			// at level 2.
			if(equipHaveFirstDraw[2]==0&&!(Timer.singleTon.freegacha[0]>0))
			{	
				key = "gem";
				purchaseNeedManualOpen = false;
				youCanContinue = 1;
			}
			else if(PlayerData.singleTon.AddOrConsumeGem(-equipPrice[2]))
			{	
				key = "gem";
				purchaseNeedManualOpen = false;
				youCanContinue = 1;
			}
		}
		else if(levelIndex==3)
		{
			if(equipHaveFirstDraw[3]!=0)
			{
				// With a first draw left, the gem cost is the price times equipFirstDrawCut[3],
				// truncated toward zero.
				if(PlayerData.singleTon.AddOrConsumeGem((int)(-equipPrice[3]*equipFirstDrawCut[3])))
				{	
					key = "gem9";
					purchaseNeedManualOpen = false;
					youCanContinue = 9; 
				}
			}
			else if(PlayerData.singleTon.AddOrConsumeGem(-equipPrice[3]))
			{	
				key = "gem9";
				purchaseNeedManualOpen = false;
				youCanContinue = 9;
			}
		}
		else if(levelIndex==4)
		{
			// Goes ahead when free timer slot 1 is not positive, or when CheckItem on "VOUCHER_M"
			// at the level's price returns true.
			if(!(Timer.singleTon.freegacha[1]>0)||ItemManager.singleTon.CheckItem("VOUCHER_M",equipPrice[4],true))
			{	
				key = "voucher_m";
				purchaseNeedManualOpen = false;
				youCanContinue = 6;
			}
		}
		
		if(!string.IsNullOrEmpty(key))
		{
			if(equipHaveFirstDraw.Length>levelIndex)equipHaveFirstDraw[levelIndex]-=1;
			var form = new WWWForm();
			form.AddField("type",key);
			
			var resultHash=new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/draw/",form,resultHash,true));
			if(resultHash.isValid)
			{
				var index=1;
				// Results come keyed "1", "2", … in order; reading stops at the first missing key.
				while(((Hashtable)resultHash.hash).Contains(string.Empty+index))
				{
					var itemHash=((Hashtable)resultHash.hash)[string.Empty+index] as Hashtable;
					if
					( 
					 	 (itemHash["type"] as string)== "parts"
					 	|(itemHash["type"] as string)== "teqps"
					)
					{
						var equipHash = itemHash["awd"] as Hashtable;
						var newEquips = RandomEquipManager.ImportEquips(equipHash);
						PlayerData.singleTon.AddEquipList(newEquips);
						newEqArray.Add(newEquips[0]);
					}
					else 
					{
						var newStrs=new string[2];
						newStrs[0]=itemHash["type"] as string;
						newStrs[1]=itemHash["awd"] as string;
						newEqArray.Add(newStrs);
					}
					index++;
				}
			}
			else yield break;
			// The reveal opens only for a full set; for example, a 9-item draw that returns 8 goes
			// to DataSuck(true) instead. An invalid response ends the coroutine before this point.
			if(newEqArray.Count==youCanContinue)StartCoroutine(GotoAnimationStaff(true));
			else PlayerData.singleTon.DataSuck(true);
			
		}
	}
	public void BuildALimitTimeEquip(GachaItem item)
	{
	}
	public void BuyAgain()
	{
		StartCoroutine(BuildAEquip(lastBuy));
	}
	public IEnumerator GotoAnimationStaff(bool bol)
	{
		// The UI swap happens between the start and finish loading animations.
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		PlayerData.singleTon.SaveAll();
		for(int index=0;index<UIStaff.Length;index++)UIStaff[index].SetActive(!bol);
		for(int index=0;index<animationStaff.Length;index++)animationStaff[index].SetActive(bol);
		StartCoroutine(StaticUIManager.singleTon.StaticUiDisplay(!bol));
		if(bol)
		{
			// One result uses the single group and six use the six-slot group; any other count,
			// such as 9, uses the multi group.
			if(newEqArray.Count==1)
			{
				oneCreatGroup.SetActive(true);
				StartCoroutine(oneCreatDisplayer.Inti(newEqArray[0],0));
			}
			else if(newEqArray.Count==6)
			{
				sixCreatGroup.SetActive(true);
				
				// Each displayer starts 0.15 s after the one before it (the fourth at 0.45 s), and
				// results beyond the displayer count are not shown.
				for(int index=0;index<Mathf.Min(newEqArray.Count,sixCreatDisplayer.Length);index++)
				StartCoroutine(sixCreatDisplayer[index].Inti(newEqArray[index],0.15f*index));
			}
			else
			{
				mutiCreatGroup.SetActive(true);
				
				for(int index=0;index<Mathf.Min(newEqArray.Count,mutiCreatDisplayer.Length);index++)
				StartCoroutine(mutiCreatDisplayer[index].Inti(newEqArray[index],0.15f*index));
			}
		}
		else
		{
			oneCreatGroup.SetActive(false);
			mutiCreatGroup.SetActive(false);
			sixCreatGroup.SetActive(false);
			StartCoroutine(RefleshPlayerShop());
		}
		yield return StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	public Transform buyItemRoot;
	public UITable buyItemRootTable;
	public UIPanel buyItemPanel;
	public Vector3 buyItemPanelPosition;
	public LimitTimeBuildEquipButton buyItemPrefab;
	public IEnumerator RefleshPlayerShop()
	{
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallAsshole(string.Empty);
		buyItemRoot.gameObject.SetActive(false);
		var form = new WWWForm();
		var resultHash=new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("lucky/status/",form,resultHash,false));
		if(resultHash.isValid)
		GachaManager.singleTon.IntiPlayerShop(resultHash.hash);
		else yield break;
		// Only children whose name contains "Limit" are removed; each is renamed before its
		// delayed Destroy.
		foreach(Transform child in buyItemRoot)
		{
			if(child.name.Contains("Limit"))
			{
				child.name="zzz";
				Destroy(child.gameObject,0.01f);
			}
		}
		
		yield return null;
		//把玩家的混合在一起,如果玩家的不是有效的,就从服务器上获取,然后全部都刷一遍
		bool needOnlineDownLoad=false;
		for(int i=0;i<GachaManager.singleTon.playerItems.Count;i++)
		{
			if(!GachaManager.singleTon.playerItems[i].isValid)
			needOnlineDownLoad=true;
		}
		// If any player item is invalid, GachaManager reloads in full and the same status response
		// is applied again.
		if(needOnlineDownLoad)
		{
			yield return StartCoroutine(GachaManager.singleTon.Inti());
			GachaManager.singleTon.IntiPlayerShop(resultHash.hash);
		}
		//生成一遍		
		for(int i=0;i<GachaManager.singleTon.playerItems.Count;i++)
		{
			if(GachaManager.singleTon.playerItems[i].isValid )
			{
				var newItem = (LimitTimeBuildEquipButton)Instantiate(buyItemPrefab);
				newItem.transform.parent = buyItemRoot;
				newItem.Inti(GachaManager.singleTon.playerItems[i]);
				newItem.gameObject.SetActive(true);
			}
		}
		
		// Panel position and clip offset are reset, so the rebuilt list starts at its beginning.
		buyItemPanel.transform.localPosition = buyItemPanelPosition;
		
		Vector4 clip=buyItemPanel.clipRange;
		clip.y=0;
		clip.x=0;
		buyItemPanel.clipRange=clip;
		// The table is laid out before the root is shown again.
		buyItemRootTable.Reposition();
		buyItemRoot.gameObject.SetActive(true);
		PopupManager.CancelAsshole();
	}
	public void ReturnFromAnim()
	{
		if(youCanContinue>0)return;
		StartCoroutine(GotoAnimationStaff(false));
	}
	public void CallEmiterEmit(Vector3 pos,float amount)
	{
		sparkEmiter.transform.position=pos;
		// The amount is truncated, so 3.7 emits 3 particles.
		sparkEmiter.Emit((int)amount);
	}

}
