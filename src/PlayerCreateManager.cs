/*
 * Runs the character-creation screen: a three-faction carousel turned by dragging, portrait and
 * random-name pickers, and the registration request. Drag callbacks move rotatePhase, and
 * releasing the drag sets a whole-number target. Update eases toward that target, wraps it into
 * 0–3 and shows the matching faction panel. StartGame checks the nickname locally, posts a form to
 * the register endpoint and loads the Menu level on success. Small helper components follow for
 * portrait picking, alpha matching on Windows Phone 8, tap forwarding and popup layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using System.Text.RegularExpressions;

[System.Serializable]
public class PlayerCreatManager : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; PortraitButton calls through this reference.
	/// </summary>
	[System.NonSerialized]
	public static PlayerCreatManager singleTon;
	/// <summary>
	/// Continuous carousel position, one unit per faction; targetRotatePhase is the whole number
	/// the carousel settles on.
	/// </summary>
	public float rotatePhase = 0;
	public float targetRotatePhase = 0;
	public bool factionDragging = false;
	/// <summary>
	/// Holds the last three drag deltas; their sum decides which way the carousel snaps on release.
	/// </summary>
	public float[] lastThreeFrameDrag = new float[3];
	public int curDisplayFaction = 0;
	public UnityEngine.GameObject[] factionInfo;
	public UnityEngine.GameObject factionSelectGroup;
	public UnityEngine.GameObject detailGroup;
	public UIInput nameInput;
	public UIInput inviterInput;
	public UILabel nameTextMesh;
	public string[] dirtyWords;
	public UnityEngine.TextAsset dirtyWordTextAsset;
	public string[] dirtyWords2;
	public UnityEngine.TextAsset randomName1;
	public UnityEngine.TextAsset randomName2;
	public string[] randomName1Strs;
	public string[] randomName2Strs;
	[System.NonSerialized]
	public static int i = 0;
	[System.NonSerialized]
	public static float foo = 0;
	public virtual new void Awake()
	{
		singleTon = this;
		// Name lists have one entry per line, and entries may keep a trailing carriage return.
		randomName1Strs = System.Text.RegularExpressions.Regex.Split(randomName1.text,"\n",RegexOptions.IgnoreCase);
		randomName2Strs = System.Text.RegularExpressions.Regex.Split(randomName2.text,"\n",RegexOptions.IgnoreCase);
		dirtyWords2 = System.Text.RegularExpressions.Regex.Split(dirtyWordTextAsset.text,",",RegexOptions.IgnoreCase);
		// Selects faction 0 by default. Its state changes happen only after the begin-loading
		// coroutine finishes.
		StartCoroutine_Auto(SelectAFaction(0));
		rotatePhase = targetRotatePhase;
	}
	
	public virtual new void Start()
	{
		PlayerData.singleTon.playerAvatar = UnityEngine.Random.Range(0,8);
		PlayerData.singleTon.playerLevel = 0;
		FriendManager.singleTon.helpersCache.Clear();
	}
	
	public virtual new void Update()
	{
		if (!factionDragging)
		{
			// Within 0.003 of the target, the phase snaps and the target wraps into [0,3). For
			// example, -1 % 3 gives -1, and adding 3 gives 2.
			if (UnityEngine.Mathf.Abs(rotatePhase-targetRotatePhase)<(0.003f))
			{
				targetRotatePhase %= 3;
				if (!(targetRotatePhase >= 0))
				{
					targetRotatePhase += 3;
				}
				rotatePhase = targetRotatePhase;
			}
			else
			{
				// Each frame closes 10 times deltaTime of the remaining gap.
				rotatePhase = UnityEngine.Mathf.Lerp(rotatePhase,targetRotatePhase,10 * UnityEngine.Time.deltaTime);
			}
		}
		// The phase is rounded to the nearest faction and wrapped. For example, 2.6 rounds to 3
		// and wraps to 0, and -0.6 rounds to -1 and wraps to 2.
		curDisplayFaction = ((int)UnityEngine.Mathf.Round(rotatePhase % 3));
		if (curDisplayFaction < 0)
		{
			curDisplayFaction += 3;
		}
		if (curDisplayFaction >= 3)
		{
			curDisplayFaction -= 3;
		}
		i = 0;
		for (;i < factionInfo.Length;i++)
		{
			// Only the shown panel stays active, and its animation restarts only at the moment it
			// becomes active.
			if (i != curDisplayFaction)
			{
				factionInfo[i].SetActive(false);
			}
			else if (!factionInfo[i].activeSelf)
			{
				factionInfo[i].SetActive(true);
				factionInfo[i].animation.Stop();
				factionInfo[i].animation.Play();
			}
		}
	}
	
	public virtual new void SelectAFaction()
	{
		StartCoroutine_Auto(SelectAFaction(curDisplayFaction));
	}
	
	public virtual new System.Collections.IEnumerator SelectAFaction(int index)
	{
		// Groups switch only after the loading animation has begun; the finish animation is
		// started but not waited for.
		yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		PlayerData.singleTon.playerSide = index;
		GlobalOption.playerFaction = index;
		PlayerData.singleTon.playerAvatar = UnityEngine.Random.Range(0,8);
		factionSelectGroup.SetActive(false);
		detailGroup.SetActive(true);
		StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
		yield break;
	}
	
	public virtual new System.Collections.IEnumerator BackToFactionSelect()
	{
		yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		factionSelectGroup.SetActive(true);
		detailGroup.SetActive(false);
		StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
		yield break;
	}
	
	/// <summary>
	/// The nickname is checked in order: empty, too wide, then blocked words. Any failure shows a
	/// popup and ends the coroutine.
	/// </summary>
	public virtual new System.Collections.IEnumerator StartGame()
	{
		string tempNickName = null;
		tempNickName = nameInput.text;
		if (tempNickName.Length==0)
		{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("PlayerCreateManager_Nickname"),"OK");
			yield break;
		}
		// Width is the label's rendered relative size, not a character count; 6.2 or more is
		// rejected.
		if (nameTextMesh.relativeSize.x >= (6.2f))
		{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("PlayerCreateManager_NickNameLong"),"OK");
			yield break;
		}
		// Matching uses substrings of the lowercased name, so a blocked word anywhere inside a
		// longer name rejects it.
		tempNickName = tempNickName.ToLower();
		i = 0;
		for (;i < dirtyWords.Length;i++)
		{
			if (tempNickName.Contains(dirtyWords[i]))
			{
				PopupManager.SetCallBack(null,string.Empty);
				PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("PlayerCreateManager_NameIllegal"),"OK");
				yield break;
			}
		}
		i = 0;
		for (;i < dirtyWords2.Length;i++)
		{
			if (tempNickName.Contains(dirtyWords2[i]))
			{
				PopupManager.SetCallBack(null,string.Empty);
				PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("PlayerCreateManager_NameIllegal"),"OK");
				yield break;
			}
		}
		PopupManager.SetCallBack(null,string.Empty);
		// Paired with CancelAsshole once the request returns.
		PopupManager.CallAsshole(string.Empty);
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		if (GlobalOption.usingPlayerAccount)
		{
			form.AddField("aid",GlobalOption.playerAccount);
		}
		// The udid field is the selected server key, an underscore, then the player udid.
		form.AddField("udid",(GlobalOption.selectServer.key + "_") + GlobalOption.playerUdid);
		form.AddField("device",UnityEngine.SystemInfo.deviceModel);
		form.AddField("os",UnityEngine.SystemInfo.operatingSystem);
		// Sends the input as typed, not the lowercased copy used for checking.
		form.AddField("nickname",nameInput.text);
		form.AddField("job",GlobalOption.playerFaction);
		form.AddField("element",PlayerData.singleTon.playerAvatar);
		form.AddField("v",GlobalOption.playerVersion);
		form.AddField("device_id",UnityEngine.SystemInfo.deviceUniqueIdentifier);
		if (!string.IsNullOrEmpty(inviterInput.text))
		{
			form.AddField("invite_id",inviterInput.text);
		}
		System.Collections.Hashtable headers = form.headers;
		byte[] rawData = form.data;
		headers["enctype"] = "multipart/form-data";
		UnityEngine.WWW w = new UnityEngine.WWW(GlobalOption.serviceSecAd + "user/register/",rawData,headers);
		yield return w;
		PopupManager.CancelAsshole();
		// A transport error goes to NetSuck and stops here. Otherwise the response keys are
		// checked in the order ERR, MSG, rc.
		if (!string.IsNullOrEmpty(w.error))
		{
			UnityEngine.MonoBehaviour.print(w.error);
			PlayerData.singleTon.NetSuck();
			yield break;
		}
		System.Collections.Hashtable hash = JSON.ParseJSON(w.text);
		if (hash.Contains("ERR"))
		{
			string errStr = hash["ERR"] as string;
			if (!string.IsNullOrEmpty(errStr))
			{
				PlayerData.singleTon.ServerMsg(errStr);
				yield break;
			}
		}
		if (hash.Contains("MSG"))
		{
			string msgStr = hash["MSG"] as string;
			if (!string.IsNullOrEmpty(msgStr))
			{
				PlayerData.singleTon.ServerGentleMsg(msgStr);
			}
		}
		// Any rc key ends registration. Two known codes show specific popups, and other codes end
		// without loading.
		if (hash.Contains("rc"))
		{
			if ((hash["rc"] as string).Contains("InvCodeError"))
			{
				PopupManager.SetCallBack(null,string.Empty);
				PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("PlayerCreateManager_InviterInvalid"),"OK");
				yield break;
			}
			if ((hash["rc"] as string).Contains("NameConflict"))
			{
				PopupManager.SetCallBack(null,string.Empty);
				PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("PlayerCreateManager_NameConflict"),"OK");
				yield break;
			}
			yield break;
		}
		// Menu loads only when LoadDateFromWeb accepts the response.
		if (PlayerData.singleTon.LoadDateFromWeb(hash))
		{
			StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("Menu"));
		}
		yield break;
	}
	
	public virtual new void PortaitSelect(int index)
	{
		PlayerData.singleTon.playerAvatar = index;
	}
	
	public virtual new void PickArandomName()
	{
		// Concatenates one random entry from each list, then strips carriage returns left by CRLF
		// line endings.
		nameInput.text = System.Convert.ToString(GlobalFormulaForEquipSystem.RandomPick(randomName1Strs)) + System.Convert.ToString(GlobalFormulaForEquipSystem.RandomPick(randomName2Strs));
		nameInput.text = nameInput.text.Replace("\r",string.Empty);
	}
	
	public virtual new void OnFunctionDrag(float delta)
	{
		// A drag across the full screen width moves two factions. For example, 540 px on a 1080 px
		// screen adds 1.
		rotatePhase += delta / UnityEngine.Screen.width * 2;
		lastThreeFrameDrag[0] = lastThreeFrameDrag[1];
		lastThreeFrameDrag[1] = lastThreeFrameDrag[2];
		lastThreeFrameDrag[2] = delta;
	}
	
	public virtual new void OnFactionDrag(bool dragging)
	{
		factionDragging = dragging;
		if (dragging)
		{
		}
		else
		{
			foo = lastThreeFrameDrag[0] + lastThreeFrameDrag[1] + lastThreeFrameDrag[2];
			// The carousel snaps in the recent drag direction: a positive sum rounds up and a
			// negative sum rounds down. With no recent motion, a positive fractional part rounds
			// up, so 1.2 becomes 2 while -0.3 becomes -1.
			if (foo > 0)
			{
				targetRotatePhase = UnityEngine.Mathf.Ceil(rotatePhase);
			}
			else if (foo < 0)
			{
				targetRotatePhase = UnityEngine.Mathf.Floor(rotatePhase);
			}
			else if (rotatePhase % 1 > 0)
			{
				targetRotatePhase = UnityEngine.Mathf.Ceil(rotatePhase);
			} else {
				targetRotatePhase = UnityEngine.Mathf.Floor(rotatePhase);
			}
		}
		// The history is cleared on both press and release, so earlier deltas never bias the next
		// release.
		lastThreeFrameDrag[0] = 0;
		lastThreeFrameDrag[1] = 0;
		lastThreeFrameDrag[2] = 0;
	}
	public PlayerCreatManager () {}
}
[System.Serializable]
public class PortraitButton : UnityEngine.MonoBehaviour
{
	public int myIndex = 0;
	public UISprite myProtait;
	public virtual new void OnEnable()
	{
		// The sprite name is the faction number followed by index+1. For example, faction 2 with
		// index 0 gives "21".
		myProtait.spriteName = "" + GlobalOption.playerFaction + (myIndex + 1);
	}
	
	public virtual new void OnClick()
	{
		PlayerCreatManager.singleTon.PortaitSelect(myIndex);
	}
	public PortraitButton () {}
}
[System.Serializable]
public class WPFactionTextFixer : UnityEngine.MonoBehaviour
{
	public UILabel myLabel;
	public UnityEngine.Renderer myPicRend;
	public virtual new void Start()
	{
		// On every platform except Windows Phone 8 this component destroys itself. There it keeps
		// the label's alpha equal to the picture material's alpha.
		if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.WP8Player)
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		if (!myLabel)
		{
			myLabel = (UILabel) GetComponent(typeof(UILabel));
		}
	}
	
	public virtual new void Update()
	{
		float a = myPicRend.material.color.a;
		UnityEngine.Color b = myLabel.color;
		b.a = a;
		myLabel.color = b;
	}
	public WPFactionTextFixer () {}
}
[System.Serializable]
public class ButtonMessageSender : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject myMidget;
	public UILabel myLabel;
	public virtual new void OnClick()
	{
		// Sends the label text as ButtonTap and raises no error if nothing receives it.
		myMidget.SendMessage("ButtonTap",myLabel.text,UnityEngine.SendMessageOptions.DontRequireReceiver);
	}
	public ButtonMessageSender () {}
}
[System.Serializable]
public class EquipButton : UnityEngine.MonoBehaviour
{
	public PopupManager manager;
	public bool messageSent = false;
	public UILabel titleLabel;
	public UILabel textLabel;
	public UILabel but1Label;
	public UnityEngine.Transform windowTF;
	public virtual new void ButtonTap(string text)
	{
		// Only the first tap reaches the manager, because messageSent is never reset here.
		if (messageSent)
		{
			return;
		}
		messageSent = true;
		manager.ButtonTap(text);
	}
	
	public virtual new void Reflesh(string text)
	{
		string[] texts = null;
		// Splits on "<meow>" into title, body and button text, and missing parts become empty.
		texts = System.Text.RegularExpressions.Regex.Split(text,"<meow>",RegexOptions.IgnoreCase);
		if (texts.Length > 0)
		{
			titleLabel.text = texts[0];
		} else {
			titleLabel.text = string.Empty;
		}
		if (texts.Length > 1)
		{
			textLabel.text = texts[1];
		} else {
			textLabel.text = string.Empty;
		}
		if (texts.Length > 2)
		{
			but1Label.text = texts[2];
		} else {
			but1Label.text = string.Empty;
		}
		// For each unit the body is shorter than 6, the title moves down 20, the button moves up
		// 20 and the window shrinks by 40. For example, a body of height 2 shrinks the window by
		// 160.
		float relativeY = textLabel.relativeSize.y;
		relativeY = 6 - relativeY;
		float yPos = titleLabel.transform.localPosition.y - (relativeY * 20);
		UnityEngine.Vector3 v3 = titleLabel.transform.localPosition;
		v3.y = yPos;
		titleLabel.transform.localPosition = v3;
		float buttonYPos = but1Label.transform.parent.localPosition.y + (relativeY * 20);
		UnityEngine.Vector3 v3d = but1Label.transform.parent.localPosition;
		v3d.y = buttonYPos;
		but1Label.transform.parent.localPosition = v3d;
		float totalYPos = ((windowTF.transform.localScale.y) - (relativeY * 40));
		UnityEngine.Vector3 v3t = windowTF.transform.localScale;
		v3t.y = totalYPos;
		windowTF.transform.localScale = v3t;
		// With no title, the body moves up 30, the button up 50, and the window shrinks by 100
		// more. All shifts are relative to current positions, so each call applies them again.
		if (string.IsNullOrEmpty(titleLabel.text))
		{
			float y = textLabel.transform.localPosition.y + 30;
			UnityEngine.Vector3 t = textLabel.transform.localPosition;
			t.y = y;
			textLabel.transform.localPosition = t;
			float ya = but1Label.transform.parent.localPosition.y + 50;
			UnityEngine.Vector3 ta = but1Label.transform.parent.localPosition;
			ta.y = ya;
			but1Label.transform.parent.localPosition = ta;
			float totalYPosa = ((windowTF.transform.localScale.y) - 100);
			UnityEngine.Vector3 v3ta = windowTF.transform.localScale;
			v3ta.y = totalYPosa;
			windowTF.transform.localScale = v3ta;
		}
	}
	
	public virtual new void ChangeTitle(string text)
	{
		titleLabel.text = System.Convert.ToString(text);
	}
	
	public virtual new void ChangeInfo(string text)
	{
		textLabel.text = System.Convert.ToString(text);
	}
	public EquipButton () {}
}
