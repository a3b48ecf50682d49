/*
 * Runs the unit assembly screen for the unit in curUnitEditing. It shows a scaled preview of the
 * unit, lets the player swap, remove or auto-fill parts and change its color, and posts each
 * change to the server through NetDatatransformer. ToUnitEdit enters editing, and ResetData
 * rebuilds the preview, part slots and stat labels after every change. PlayerWantToChangPart lists
 * the candidates for one slot and stores that slot in selectingPartIndex, which ChangePart then
 * reads to commit the chosen part and call ApplyEquip. Screens are switched by toggling three root
 * objects, usually wrapped in the loader's begin and finish loading animations.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class UnityAssemblyManager : MonoBehaviour
{
	[System.NonSerialized]
	public static UnityAssemblyManager singleTon;
	public GameObject unitSelectRoot;
	public GameObject unitAssemblyRoot;
	public GameObject unitChangePartRoot;
	public bool unitEditing;
	public UnitData curUnitEditing;
	public int curUnitIndex;
	public Unit displayUnit;
	public Unit unitBasePrefab;
	public Transform displayPosition;
	public Transform unitCreatPosition;
	/// <summary>
	/// Maps a slot index to the part type used to filter candidates, for example index 0 to
	/// "Chassic"; an index of 5 or more would throw in PlayerWantToChangPart.
	/// </summary>
	public string[] equipCompatibleTypeArray= new string[]{"Chassic","magazine","Accessories1","Accessories2","Artillery"};
	/// <summary>
	/// Holds -1 while no slot is being edited; ChangePart does nothing in that state.
	/// </summary>
	public int selectingPartIndex = -1;
	public List<EquipInstance> partSelectAbleList = new List<EquipInstance>();
	public Transform selectablePartRoot;
	public UITable selectablePartRootTable;
	public UIPanel SelectablePartRootPanel;
	/// <summary>
	/// Captured in Awake so each rebuild of the candidate list can move the scroll panel back to
	/// its starting place.
	/// </summary>
	public Vector3 SelectablePartRootPanelPosition;
	public Vector3 SelectablePartRootTablePosition;
	public NewSelectablePartDisplayer selectablePartPrefab;
	/// <summary>
	/// Computed as returnIp plus the player's current value minus all units' cost, e.g. 10 + 50 -
	/// 40 = 20.
	/// </summary>
	public int ipLeft;
	public EquipingPartDisplayer[] equipingPartDisplayers;
	public UILabel[] uitPropDisplayer;
	public UILabel[] uitEBuffDisplayer;
	public UILabel backButtonLabel;
	public UnitTagDisplayer myTagDisplayer;
	public Transform starAnchor;
	public UnitStarIcon starIcon;
	public Transform flagAnchor;
	UnitFlagIcon flagIcon;
	public Transform meshBGAnchor;
	UnitMeshBG meshBG;
	public GameObject asGroup;
	public GameObject colorGroup;
	public GameObject colorButton;
	public GameObject propGroup;
	public UIPanel asPanel;
	public ColorMask newColor;
	public TurtPosReporter finishCheckTurt;
	public GameObject[] btn;
	public GameObject[] menu;
	public GameObject back;
	/// <summary>
	/// Holds part 0's maskColor when the color menu opens, so CancleColor can put it back.
	/// </summary>
	string curUnitColor;



	public virtual void Awake ()
	{
		singleTon=this;
		// Needs both SelectablePartRootPanel and selectablePartRootTable assigned, or Awake
		// throws.
		SelectablePartRootPanelPosition=SelectablePartRootPanel.transform.localPosition;
		SelectablePartRootTablePosition=selectablePartRootTable.transform.localPosition;

	}

	public virtual void Start ()
	{
		
	}

	public virtual void Update ()
	{
		// Counts as editing while either the assembly view or the part change view is active.
		if(unitAssemblyRoot)unitEditing=unitAssemblyRoot.activeSelf||unitChangePartRoot.activeSelf;
						
	}
	/// <summary>
	/// Slides menu[0] and btn[0] off to x 1000, waits the 0.25 s the tween lasts, then slides
	/// menu[1] and btn[1] in. The current color is saved before ResetData so it can be restored
	/// later.
	/// </summary>
	public virtual IEnumerator  MoveToObj ()
	{
	back.SetActive(false);
	iTween.MoveTo(menu[0],iTween.Hash(new object[]{"x",1000,"islocal",true,"time",.25f}));
	iTween.MoveTo(btn[0],iTween.Hash(new object[]{"x",1000,"islocal",true,"time",.25f}));
	yield return new WaitForSeconds(0.25f);
	iTween.MoveTo(menu[1],iTween.Hash(new object[]{"x",125,"islocal",true,"time",.25f}));
	iTween.MoveTo(btn[1],iTween.Hash(new object[]{"x",0,"islocal",true,"time",.25f}));
	curUnitColor=curUnitEditing.myParts[0].propDic["maskColor"];
	ColorBtn.defaultColorKey=curUnitColor;
	ResetData();
	}

	public virtual void SaveColor ()
	{
	StartCoroutine(ColorSet("equip/set_coat/"));
	}
	public virtual void CancleColor ()
	{
	StartCoroutine(ColorSet(null));
	}
	/// <summary>
	/// A null interfaceName means cancel: the saved color goes back onto part 0 and the preview is
	/// rebuilt. Otherwise the coat choice is posted with part 0's webId and the key from
	/// ChooseColor. Both paths then reverse the slide done in MoveToObj.
	/// </summary>
	public virtual IEnumerator  ColorSet (string interfaceName)
	{ 
		if(interfaceName== null)
		{
			curUnitEditing.myParts[0].propDic["maskColor"]=curUnitColor;
			ResetData();
		}else{
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();


			form.AddField("des_id",curUnitEditing.myParts[0].webId);
			form.AddField("coat_id",ChooseColor.singleTon.myKey);

			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/set_coat/",form,resultHash,false));
			if(resultHash.isValid)
			{

			}
		}
	iTween.MoveTo(menu[1],iTween.Hash(new object[]{"x",1000,"islocal",true,"time",.25f}));
	iTween.MoveTo(btn[1],iTween.Hash(new object[]{"x",1000,"islocal",true,"time",.25f}));
	yield return new WaitForSeconds(0.25f);
	back.SetActive(true);
	iTween.MoveTo(menu[0],iTween.Hash(new object[]{"x",0,"islocal",true,"time",.25f}));
	iTween.MoveTo(btn[0],iTween.Hash(new object[]{"x",0,"islocal",true,"time",.25f}));
	}

	/// <summary>
	/// Rebuilds the preview while the loading animation covers the screen. A unit that passes
	/// CheckValidForUse opens the assembly view; otherwise the code goes straight to choosing a
	/// part for slot 0.
	/// </summary>
	public virtual IEnumerator  ToUnitEdit ()
	{
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());

		
		singleTon.ResetData();
		singleTon.CreatUnitString();
		unitSelectRoot.SetActive(false);
		if(curUnitEditing.CheckValidForUse())
			unitAssemblyRoot.SetActive(true);
			else
			StartCoroutine(PlayerWantToChangPart(0,0));
				
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());

	}

	/// <summary>
	/// Each call destroys the old preview and builds a new one from unitBasePrefab. On a successful
	/// assembly the preview is parented under unitCreatPosition with zero rotation and scaled by
	/// 0.06. The star, flag and background icons are created once and then refreshed from part 0.
	/// </summary>
	public virtual void ResetData ()
	{
		if(displayUnit) Destroy(displayUnit.gameObject);
		displayUnit= (Unit)Instantiate(unitBasePrefab);
		myTagDisplayer.Display(curUnitEditing.GetTagTextures());
		if(displayUnit.AssamblySelfForDisplay(curUnitEditing,GlobalOption.playerFaction,true))
		{
			displayUnit.myTF.position=unitCreatPosition.position;
			displayUnit.myTF.parent=unitCreatPosition;
			displayUnit.myTF.localEulerAngles=Vector3.zero;
			displayUnit.myTF.localScale=displayUnit.myTF.localScale*0.06f;
			if(!starIcon) starIcon = UnitStarIcon.CreatStarIcon(starAnchor); 
			starIcon.SetStars(curUnitEditing.myParts[0].starLevel);

			if(!flagIcon) flagIcon = UnitFlagIcon.CreateFlagIcon(flagAnchor); 
			flagIcon.SetFlag(curUnitEditing.myParts[0].flag);

			if(!meshBG) meshBG = UnitMeshBG.CreateMeshBg(meshBGAnchor); 
			meshBG.SetMeshBG(curUnitEditing.myParts[0].myRarity);
		}else
		{
			Destroy (displayUnit.gameObject);
		}
		// Slot i shows part i, or null when the unit has fewer parts; with 3 parts and 5
		// displayers, slots 3 and 4 get null.
		for(int i=0;i<equipingPartDisplayers.Length;i++)
			if(curUnitEditing.myParts.Count<=i)
				equipingPartDisplayers[i].Inti(null);
			else
				equipingPartDisplayers[i].Inti(curUnitEditing.myParts[i]);
		ResetLabels();
		SetCurUnitColor();
		CheckFinishOrCancel();
	}

	public virtual void ResetLabels ()
	{
		// The unit's raw data is recounted first so every label below reflects the current parts.
		curUnitEditing.ReCountUnitRawData();
		uitPropDisplayer[0].text=curUnitEditing.GetAPorpStrForPopupDisplay("damage1");
		uitPropDisplayer[1].text=curUnitEditing.GetAPorpStrForPopupDisplay("HP");
		uitPropDisplayer[2].text=curUnitEditing.GetAPorpStrForPopupDisplay("Armor");
		uitPropDisplayer[3].text=curUnitEditing.GetAPorpStrForPopupDisplay("prc1");
		uitPropDisplayer[4].text=curUnitEditing.GetAPorpStrForPopupDisplay("Speed");
		uitPropDisplayer[5].text=curUnitEditing.GetAPorpStrForPopupDisplay("firerate1");
		uitPropDisplayer[6].text=curUnitEditing.GetAPorpStrForPopupDisplay("range1");
		uitPropDisplayer[7].text=curUnitEditing.GetAPorpStrForPopupDisplay("Dps");

		// All buff labels are cleared before filling, so a shorter list leaves no stale text; with
		// 4 labels and 2 buffs, labels 2 and 3 stay empty.
		for(int i=0;i<uitEBuffDisplayer.Length;i++)
			uitEBuffDisplayer[i].text=string.Empty;

		List<string> tempEBarr=curUnitEditing.GetEBuffForDisplay(false);
		if(tempEBarr!=null)
			for(int i=0;i<Mathf.Min(uitEBuffDisplayer.Length,tempEBarr.Count);i++)
				uitEBuffDisplayer[i].text=tempEBarr[i];
		
	}

	public virtual void CreatUnitString ()
	{
		
	}

	public virtual IEnumerator  PlayerWantToChangPart (int index,int returnIp)
	{
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		selectingPartIndex=index;
		// For the chassis slot, parts flagged as equipped are left out of the candidates; every
		// other slot includes them.
		bool includeEquiping=true;
		if(index==0||equipCompatibleTypeArray[index]=="Chassic")
			includeEquiping=false;
		

		partSelectAbleList.Clear();
		partSelectAbleList= PlayerData.singleTon.GetAllParts(includeEquiping,equipCompatibleTypeArray[index]);
		
		ipLeft=returnIp;
		ipLeft+=PlayerData.singleTon.GetCurIp();
		ipLeft-= PlayerData.singleTon.CountUnitsCost();
		
		NewSelectablePartDisplayer newSelectAblePartDisplayer=null;
		// Removes the previous candidate displayers before new ones are created.
		foreach(Transform child in selectablePartRoot)
		{
			Destroy(child.gameObject);
		}
		if(partSelectAbleList.Count!=0)
			unitChangePartRoot.SetActive(true);
		else
		{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("UnitAssembly_NoReplace"),"OK");
			
		}
		// The assembly view is hidden one frame after the part change view is shown.
		yield return null;
		
		if(partSelectAbleList.Count!=0)
			unitAssemblyRoot.SetActive(false);
		else 
			if(index==0&&!unitAssemblyRoot.activeSelf)unitSelectRoot.SetActive(true);
		
		for(int i=0;i<partSelectAbleList.Count;i++)
		{
			newSelectAblePartDisplayer=(NewSelectablePartDisplayer)Instantiate(selectablePartPrefab);
			newSelectAblePartDisplayer.myTF.parent=selectablePartRoot;
			newSelectAblePartDisplayer.Inti(partSelectAbleList[i]);
			newSelectAblePartDisplayer.gameObject.SetActive(true);
		}
		SelectablePartRootPanel.transform.localPosition=SelectablePartRootPanelPosition;

		// The clip range x and y are both reset to 0, along with the panel position, so the
		// rebuilt list starts unscrolled. Vector4 is a struct, so each change is written back as a
		// whole.
		Vector4 clipRangeForY=SelectablePartRootPanel.clipRange;
		
		clipRangeForY.y=0;
		SelectablePartRootPanel.clipRange=clipRangeForY;
		
		Vector4 clipRangeForX=SelectablePartRootPanel.clipRange;

		clipRangeForX.x=0;
		
		SelectablePartRootPanel.clipRange=clipRangeForX;

		selectablePartRootTable.Reposition();
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
		
	}

	/// <summary>
	/// Slot 0 posts the whole assembly: the part index list plus newColor's key, so newColor must
	/// be set. Other slots post only that slot's part webId.
	/// </summary>
	public virtual IEnumerator  ApplyEquip (int index)
	{
		
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();

		if(index==0)
		{

			form.AddField("tank_id",curUnitIndex);
			form.AddField("pkg_id",curUnitEditing.ExportPartIndexList());
			form.AddField("coat_id",newColor.key);
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/assemble/",form,resultHash,true));
		}else
		{
			
			form.AddField("tank_id",curUnitIndex);
			form.AddField("tpkg_id",curUnitEditing.myParts[index].webId);
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/teqp/setup/",form,resultHash,true));
		}
		
	}

	/// <summary>
	/// The chosen part is detached from its source first: from its current unit if it is equipped,
	/// otherwise from the inventory. It then goes into the selected slot, and any displaced parts
	/// return to the inventory. ApplyEquip gets the slot index as an argument before
	/// selectingPartIndex is reset to -1.
	/// </summary>
	public virtual IEnumerator  ChangePart (EquipInstance partToChange)
	{
		if(selectingPartIndex==-1)yield break;
		if(partToChange.isEquiping)
		{
			
			partToChange.RemoveFromUnit();
		}else
			PlayerData.singleTon.RemoveAEquip(partToChange);
		
		List<EquipInstance> changeBackEquips=new List<EquipInstance>();
		changeBackEquips=curUnitEditing.ChangePart(selectingPartIndex,partToChange);
		PlayerData.singleTon.AddEquipList(changeBackEquips);
		
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		unitChangePartRoot.SetActive(false);
		unitAssemblyRoot.SetActive(true);
		ResetData();
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
		CheckFinishOrCancel();
		StartCoroutine(ApplyEquip(selectingPartIndex));
		selectingPartIndex=-1;
		
	}
	
	/// <summary>
	/// Emptying a slot returns its part to the inventory. The server is told only for non-chassis
	/// slots that actually held a part, using the first displaced part's webId.
	/// </summary>
	public virtual IEnumerator  UnEquipPart (int index)
	{

		List<EquipInstance> changeBackEquips=new List<EquipInstance>();
		changeBackEquips=curUnitEditing.ChangePart(index,null);
		PlayerData.singleTon.AddEquipList(changeBackEquips);
		
		selectingPartIndex=-1;
		foreach(Transform child in selectablePartRoot)
		{
			Destroy(child.gameObject);
		}
		ResetData();
		if(asPanel)asPanel.alpha=Random.Range(.999f,1f);
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		if(index>0&&changeBackEquips.Count>0)
		{
			form.AddField("tank_id",curUnitIndex);
			form.AddField("tpkg_id",changeBackEquips[0].webId);
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/teqp/unsetup/",form,resultHash,true));
		}
		CheckFinishOrCancel();
	}
	
	public virtual IEnumerator  PlayerWantToBack ()
	{
		
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		unitSelectRoot.SetActive(true);
		unitAssemblyRoot.SetActive(false);
		UnitSelectManager.singleTon.Inti();
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
		
	}

	/// <summary>
	/// Returns to the assembly view if the unit is usable, otherwise to unit selection.
	/// </summary>
	public virtual IEnumerator  PlayerWantToBackFromPartSelect ()
	{
		
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());

		unitChangePartRoot.SetActive(false);
		if(curUnitEditing.CheckValidForUse())
			unitAssemblyRoot.SetActive(true);
		else
			unitSelectRoot.SetActive(true);
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
		
	}
	
	/// <summary>
	/// Only ever enables finishCheckTurt; nothing here disables it.
	/// </summary>
	public virtual void CheckFinishOrCancel ()
	{
		if(curUnitEditing.CheckValidForUse())
		{
			if(finishCheckTurt)
				finishCheckTurt.enabled=true;
		}
	}

	public virtual void ToColor ()
	{
		StartCoroutine(AsColorSwap(true));
	}
	/// <summary>
	/// The chosen color tints the preview now and is also the coat sent by ApplyEquip for slot 0.
	/// </summary>
	public virtual void SelectColor (ColorMask color )
	{
		newColor= color;
		SetCurUnitColor();
	}
	
	public virtual void ApplyColor ()
	{
	}
	
	public virtual void SetCurUnitColor ()
	{
		if(newColor!=null)
			displayUnit.ApplyColor(newColor.color);
	}

	/// <summary>
	/// true moves propGroup to -500, brings colorGroup in and pushes asGroup to 500, hiding asGroup
	/// after the 0.5 s tween; false does the reverse. An extra 0.5 s wait means
	/// UICamera.noFuckingControl stays true for about 1 s in total.
	/// </summary>
	public virtual IEnumerator  AsColorSwap (bool bol)
	{
		UICamera.noFuckingControl=true;
		if(bol)
		{
			iTween.MoveTo(propGroup,iTween.Hash(new object[]{"x",-500,"islocal",true,"time",.5f}));
			colorGroup.SetActive(true);
			iTween.MoveTo(colorGroup,iTween.Hash(new object[]{"x",0,"islocal",true,"time",.5f}));
			
			iTween.MoveTo(asGroup,iTween.Hash(new object[]{"x",500,"islocal",true,"time",.5f}));
			
			yield return new WaitForSeconds(.5f);
			asGroup.SetActive(false);
			
		}else
		{
			iTween.MoveTo(propGroup,iTween.Hash(new object[]{"x",0,"islocal",true,"time",.5f}));
			asGroup.SetActive(true);
			iTween.MoveTo(colorGroup,iTween.Hash(new object[]{"x",500,"islocal",true,"time",.5f}));
			
			iTween.MoveTo(asGroup,iTween.Hash(new object[]{"x",0,"islocal",true,"time",.5f}));
			
			yield return new WaitForSeconds(.5f);
			colorGroup.SetActive(false);
		}
		yield return new WaitForSeconds(.5f);
		UICamera.noFuckingControl=false;
	}
		
	
	/// <summary>
	/// A valid reply maps keys "1" to "5" to equip ids. Each slot present receives that equip,
	/// displaced parts go back to the inventory, and the new equip leaves it. For example, a reply
	/// holding only "2" changes only slot 2.
	/// </summary>
	public virtual IEnumerator  OneClickEquip ()
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		
		form.AddField("tank_id",curUnitIndex);
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/teqp/onekey_setup/",form,resultHash,true));
		if(resultHash.isValid)
		{
			for(int i=1;i<=5;i++)
				if(resultHash.hash.ContainsKey(string.Empty+i))
				{
					EquipInstance eq=PlayerData.singleTon.GetAEquip(resultHash.hash[string.Empty+i] as string);
					PlayerData.singleTon.AddEquipList(curUnitEditing.ChangePart(i,eq));
					PlayerData.singleTon.RemoveAEquip(eq);
				}
			ResetData();  
		}
	}



	public void Main ()
	{
	}
}
