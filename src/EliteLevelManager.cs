/*
 * Runs a menu for elite levels with three panels: an elite level list, a level panel and an ally
 * panel. Loading-animation coroutines switch between them by toggling their root objects. Start
 * saves the panel positions, resets the global battle options and builds the elite list. Choosing
 * a level checks part counts, remaining elite battles and energy. ToBattle then spends energy,
 * posts to the server and loads the battle scene on a valid reply, refunding energy otherwise.
 * Popup answers come back through methods named by string on this object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EliteLevelManager : MonoBehaviour
{
	[System.NonSerialized]
	public static EliteLevelManager singleTon;
	
	// gameobject
	public GameObject campSelectRoot;
	public Transform campDisplayRoot;
	public UITable campDisplayRootTable;
	public UIPanel campDisplayPanel;
	public UIDraggablePanel campDisplayDragPanel;
	/// <summary>
	/// Overwritten in Start with the panel's own local position, so the inspector value is
	/// replaced; StartCampSelect uses it to reset the scroll.
	/// </summary>
	public Vector3 campDisplayPanelPosition;
	public RaidCampDisplayer campDisplayPrefab;
	
	[System.NonSerialized]
	public static CampainData selectCamp;
	[System.NonSerialized]
	public static bool backFromBattle;
	
	public TextMesh campNameText;
	
	public GameObject levelSelectRoot;
	public Transform levelDisplayRoot;
	public UITable levelDisplayRootTable;
	public UIPanel levelDisplayPanel;		
	public Vector3 levelDisplayPanelPosition;
	public LevelDisplayer levelDisplayPrefab;
	public LevelDisplayer levelNullDisplayPrefab;
	
	
	
	public GameObject allieSelectRoot;
	public Transform allieDisplayRoot;
	public UITable allieDisplayRootTable;
	public UIPanel allieDisplayPanel;		
	public Vector3 allieDisplayPanelPosition;
	public BattleAllieDisplayer allieDisplayPrefab;
	
	/// <summary>
	/// Shared loop counters for StartCampSelect and StartAllieSelect; neither loop yields inside,
	/// so one coroutine never resumes mid-loop of the other.
	/// </summary>
	private int i;
	private int j;
	
	// Use this for initialization
	public void Start ()
	{
		singleTon=this;
		
		levelDisplayPanelPosition=levelDisplayPanel.transform.localPosition;
		campDisplayPanelPosition=campDisplayPanel.transform.localPosition;
		allieDisplayPanelPosition=allieDisplayPanel.transform.localPosition;

		GlobalOption.selectedFriend=null;
		// ToBattle writes this same mode value again after a valid server reply.
		GlobalOption.gameMode=6;
		
		GlobalOption.selectedLevelElite=false;
		
		StartCoroutine(StartCampSelect());
	}
	
	public void  StartLevelSelect ()
	{
	}
	
	public void  SelectLevel (LevelData level)
	{	
		// Checks part indices 0, 1 and 2; the first one that is unavailable stops the selection
		// silently here.
		for(int i=0; i<3; i++)
		{
			if(!PlayerData.singleTon.ChekPartCountAvailible(i))	return;
		}
		
		// With zero or fewer battles left, the purchase offer is shown even if energy would be
		// enough.
		if(LevelManager.singleTon.eliteLevelBattleRemains <= 0)
		{		
			this.PurchaseEliteCount();			
		}
		else if(PlayerData.singleTon.playerEnergy >= level.levelEnergyCost)
		{
			GlobalOption.selectedLevel=level;
			GlobalOption.selectedLevelDiffcult=level.thisLevelProgress;
			
			// This path sends no ally, so the battle starts without support.
			StartCoroutine(ToBattle(null));
		}
		else	PlayerData.singleTon.PopLowEnergy();
	}
	
	
	public IEnumerator StartCampSelect ()
	{
		// start loading animation
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		this.campSelectRoot.SetActive(true);
		this.levelSelectRoot.SetActive(false);
		this.allieSelectRoot.SetActive(false);
		
		RaidCampDisplayer newCampDisplay=null;
		
		//destroy all the children of VTable
		foreach(Transform child in this.campDisplayRoot)
		{	
			Destroy(child.gameObject);
		}
		
		// Destroy takes effect at the end of the frame, so waiting one frame keeps the old entries
		// from being counted when the new list is laid out.
		yield return null;
		
		//instance and modify all the Campain which is data-avaiblle
		
		bool stopCreat=false;
		LevelData lastEliteLevel=null;
		LevelDisplayer newLevelDisplay=null;
		
		for(i=0; i<LevelManager.singleTon.myCampains.Count; i++)
		{
			for(j=0; j<LevelManager.singleTon.myCampains[i].myLevels.Count; j++)
			{
				if(LevelManager.singleTon.myCampains[i].myLevels[j].isEliteLevel)
				{
					// A playable elite level gets a normal entry only if it is the first one or
					// the previous shown elite level has progress above 0. Example: A has progress
					// 2, B has 0, C follows. A and B are shown, and C gets the locked entry
					// because B is not cleared.
					if(LevelManager.singleTon.myCampains[i].myLevels[j].theLevelPlayable && (lastEliteLevel == null || lastEliteLevel.thisLevelProgress > 0))
					{
						newLevelDisplay=Instantiate(this.levelDisplayPrefab) as LevelDisplayer;
						newLevelDisplay.myTF.parent=this.campDisplayRoot;
						newLevelDisplay.Inti(LevelManager.singleTon.myCampains[i].myLevels[j]);
						newLevelDisplay.gameObject.SetActive(true);

						lastEliteLevel=LevelManager.singleTon.myCampains[i].myLevels[j];
					}
					else
					{
						newLevelDisplay=Instantiate(this.levelNullDisplayPrefab) as LevelDisplayer;
						newLevelDisplay.myTF.parent=this.campDisplayRoot;
						newLevelDisplay.Inti(LevelManager.singleTon.myCampains[i].myLevels[j]);
						newLevelDisplay.gameObject.SetActive(true);

						// The lock text names the campaign when the level itself isn't playable or
						// no earlier elite level exists. Otherwise it names the previous elite
						// level, which must be cleared first.
						if(!LevelManager.singleTon.myCampains[i].myLevels[j].theLevelPlayable || lastEliteLevel == null)	newLevelDisplay.attackCostLabel.text=LocLang.GetLocString("RaidCampDisplayer_Unlock").Replace("{meow}",LocLang.GetLocString(LevelManager.singleTon.myCampains[i].GetCampName()));
						else newLevelDisplay.attackCostLabel.text=LocLang.GetLocString("RaidCampDisplayer_EliteUnlock").Replace("{meow}",LocLang.GetLocString(lastEliteLevel.GetLevelName()));
						
						// Ends both loops, so the list finishes with exactly one locked entry.
						stopCreat=true;
						break;
					}
				}
			}
			
			if(stopCreat)
			{
				break;
			}
		}
		
		// reset campDisplay panel pos
		this.campDisplayPanel.transform.localPosition=campDisplayPanelPosition;
		// Zeroes the clip centre on y and then on x while keeping its size, so the list scrolls
		// back to its start together with the restored position.
		this.campDisplayPanel.clipRange=new Vector4(this.campDisplayPanel.clipRange.x,0,this.campDisplayPanel.clipRange.z,this.campDisplayPanel.clipRange.w);
		this.campDisplayPanel.clipRange=new Vector4(0,this.campDisplayPanel.clipRange.y,this.campDisplayPanel.clipRange.z,this.campDisplayPanel.clipRange.w);
		
		this.campDisplayRootTable.Reposition();
		
		// stop loading animation
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	
	public void  SelectCamp (CampainData camp)
	{
		selectCamp=camp;
		StartLevelSelect();
	}

	public IEnumerator StartAllieSelect ()
	{
		// start loading animation
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		this.campSelectRoot.SetActive(false);
		this.levelSelectRoot.SetActive(false);
		this.allieSelectRoot.SetActive(true);
		
		BattleAllieDisplayer newAllieDisplay=null;
		
		// stop loading animation
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
		
		// Runs after the loading animation has been told to finish, so the helper fetch happens
		// with the ally panel already visible.
		yield return StartCoroutine(FriendManager.singleTon.GetHelpersNew());
		
		//destroy all the children of VTable
		foreach(Transform child in this.allieDisplayRoot)
		{	
			Destroy(child.gameObject);
		}
		
		yield return null;
		
		//instance and modify all the Allie from the friend-fake-pool
		if(FriendManager.singleTon.newResultFriendList.Count>0)
		{
			for(i=0; i<FriendManager.singleTon.newResultFriendList.Count; i++)
			{
				newAllieDisplay=Instantiate(this.allieDisplayPrefab) as BattleAllieDisplayer;
				newAllieDisplay.myTF.parent=this.allieDisplayRoot;
				newAllieDisplay.Inti(FriendManager.singleTon.newResultFriendList[i]);
				newAllieDisplay.gameObject.SetActive(true);
			}
	
			// reset allieDisplay panel pos
			this.allieDisplayPanel.transform.localPosition=allieDisplayPanelPosition;
			this.allieDisplayPanel.clipRange=new Vector4(this.allieDisplayPanel.clipRange.x,0,this.allieDisplayPanel.clipRange.z,this.allieDisplayPanel.clipRange.w);
			this.allieDisplayPanel.clipRange=new Vector4(0,this.allieDisplayPanel.clipRange.y,this.allieDisplayPanel.clipRange.z,this.allieDisplayPanel.clipRange.w);
				
			this.allieDisplayRootTable.Reposition();
		}
		else
		{
			PopupManager.SetCallBack(this.gameObject,"NoAllieConfirm");
			PopupManager.CallPopupTwoButtons(string.Empty,LocLang.GetLocString("Pve_Nosupport"),LocLang.GetLocString("_Yes"),LocLang.GetLocString("_No"));
		}
	}
	
	public void  NoAllieConfirm (string str)
	{
		// The popup hands back the pressed button's label, so the comparison uses the same
		// localized string the button was given.
		if(str == LocLang.GetLocString("_Yes"))
		{
			StartCoroutine(ToBattle(null));
		}
	}
	
	public void  SelectAllie (FriendData allie)
	{
		StartCoroutine(ToBattle(allie));
	}
	
	public IEnumerator ToBattle (FriendData allie)
	{
		// Energy is taken before the request; if the deduction fails, nothing else happens.
		if(PlayerData.singleTon.AddOrConsumeEnergy(-GlobalOption.selectedLevel.levelEnergyCost))
		{
			WWWForm form=new WWWForm();
			NetDataHash resultHash=new NetDataHash();
			
			if(allie!=null)
			{
				form.AddField("fid",allie.userID);
				// The ally leaves the cache before the server replies, whatever the outcome.
				FriendManager.singleTon.RemoveFriendFromCache(allie);
			}

			form.AddField("tollgate_id",GlobalOption.selectedLevel.levelIndex);

			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("instance/preprocess/", form, resultHash, true));

			if(resultHash.isValid)
			{
				GlobalOption.gameMode=6;
				
				if(allie!=null)
				{
					// The reply's "helper" table supplies both the tank data and the support data
					// for the ally.
					allie.SetSupportData((resultHash.hash["helper"] as Hashtable)["tank"] as Hashtable,resultHash.hash["helper"] as Hashtable);
					
					GlobalOption.selectedFriend=allie;
					// Any is_friend text containing "false" marks the ally as not a friend.
					if(((resultHash.hash["helper"] as Hashtable)["is_friend"] as string).Contains("false"))	GlobalOption.selectedFriend.isAllie=false;
					
					else GlobalOption.selectedFriend.isAllie=true;
				}
				
				GlobalOption.gameMode=6;
				// Assigned again outside the ally branch, so it is null when the battle has no
				// ally.
				GlobalOption.selectedFriend=allie;
			}
			else
			{
				// An invalid reply refunds the same cost and exits, and the scene is not loaded.
				PlayerData.singleTon.AddOrConsumeEnergy(GlobalOption.selectedLevel.levelEnergyCost);
				yield break;
			}
			
			// The battle scene loads only when the server reply was valid.
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
			backFromBattle=true;
		}
	}
	
	public void  SwitchLevelPanelActive (bool enable)
	{
		// Lets callers freeze or release dragging of the elite list.
		this.campDisplayDragPanel.forceStop=enable;
	}
	
	public void  PurchaseEliteCount ()
	{
		// A positive cost offers a purchase; zero or less shows the no-more-purchases notice with
		// no callback.
		if(LevelManager.singleTon.eliteLevelPurchaseCost > 0)
		{
			PopupManager.SetCallBack(this.gameObject,"PurchaseCallBack");
			PopupManager.CallPopupTwoButtons(string.Empty,LocLang.GetLocString("Level_EliteBattleOverPurchaseWindowInfo").Replace("{amount}",string.Empty + LevelManager.singleTon.eliteLevelPurchaseCost),LocLang.GetLocString("Level_EliteBattleOverPurchaseWindowBuy"),LocLang.GetLocString("_Cancel"));
		}
		else
		{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Level_EliteBattleOverPurchaseNoMore"),"OK");
		}
	}
	
	public IEnumerator PurchaseCallBack (string cb)
	{
		if(cb == LocLang.GetLocString("Level_EliteBattleOverPurchaseWindowBuy"))
		{
			// Gems are deducted before the extension request is sent.
			if(PlayerData.singleTon.AddOrConsumeGem(-LevelManager.singleTon.eliteLevelPurchaseCost))
			{
				WWWForm form=new WWWForm();
				NetDataHash resultHash=new NetDataHash();
				
				yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/pve/elite_extend/",form,resultHash, true));

				// An invalid reply opens a popup whose answer goes to PurchaseVipCallBack.
				if(!resultHash.isValid)
				{
					PopupManager.SetCallBack(this.gameObject,"PurchaseVipCallBack");
					PopupManager.CallPopupTwoButtons(string.Empty,LocLang.GetLocString("Level_EliteBattleOverPurchaseVipCap"),LocLang.GetLocString("Level_EliteBattleOverPurchaseWindowGoto"),LocLang.GetLocString("_Cancel"));
				}
			}
		}
	}
	
	public void  PurchaseVipCallBack (string cb)
	{
		// Only the "go to" button opens the purchase window; cancel does nothing.
		if(cb == LocLang.GetLocString("Level_EliteBattleOverPurchaseWindowGoto"))	PlayerData.singleTon.PopupIapWindow();
	}

	public void  Main ()
	{
		
	}
}
