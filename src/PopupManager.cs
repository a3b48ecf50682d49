/*
 * Queues popup requests and builds each popup's window in code, one at a time, under a single
 * persistent manager. Each static Call method packs its arguments into a PopupCall. Call stamps
 * the call with the pending callback and passes it to Enqueue, which either shows it at once or
 * appends it to waitingCalls. Show builds the window for the call's kind and records its labels
 * and input, so ChangePopupContent and ButtonTap can reach them. A tapped button ends in
 * ButtonTap, which closes the window, sends the answer to the call's callback and then shows the
 * next waiting call.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Shows the game's popups one at a time. SetCallBack names the object and method the next popup
/// answers: the tapped button's name is sent to it (SendMessage(method, buttonName)) when the
/// popup closes. A popup called while another is shown waits its turn; a popup called while the
/// waiting spinner (CallAsshole) is shown replaces the spinner, and a spinner called while a
/// popup is shown waits behind it until CancelAsshole takes it away.
/// Windows are built in code under the manager, with the game's popup classes
/// (PopupFourButtons, PopupAssHole, PopupEquipDisplayer, PopupItem, PopupBuyItem, PopupLongText,
/// PopupWebviewDeluxe) on them, and labels and PopupButtons for the plain button popups.
/// </summary>
[Serializable]
public class PopupManager : MonoBehaviour
{
	/// <summary>
	/// One queued request. Show picks its branch by kind, and each kind reads only the fields it
	/// needs, so some fields are reused: text holds an item key or a url, title holds the
	/// placeholder for OneLineInput, number holds a count or a length limit, and flag holds a
	/// toggle.
	/// </summary>
	[Serializable]
	public class PopupCall
	{
		public string kind;
		public string title;
		public string text;
		public string[] buttons;
		public EquipInstance equip;
		public Texture texture;
		public Vector2 textureScale;
		public bool flag;
		public int number;
		/// <summary>
		/// Copied from the static callback when the call is queued, so each call keeps the callback
		/// that was set just before it.
		/// </summary>
		public GameObject callBackObj;
		public string callBackMethod;
	}

	/// <summary>
	/// Set by Awake. Inti creates a manager when this is null, and the static methods that act on
	/// the shown popup return early while it is null.
	/// </summary>
	[NonSerialized]
	public static PopupManager singleTon;
	/// <summary>
	/// The pending callback. SetCallBack fills it, and Call moves it onto the next non-spinner call
	/// and clears it, so one SetCallBack serves exactly one popup.
	/// </summary>
	[NonSerialized]
	public static GameObject callBackObj;
	[NonSerialized]
	public static string callBackMethod = string.Empty;
	/// <summary>
	/// Window offset as a part of the screen (-0.5 to 0.5 each way) and window scale.
	/// </summary>
	[NonSerialized]
	public static Vector2 offset;
	/// <summary>
	/// Uniform scale applied by PlaceWindow; 1 leaves windows at their built size.
	/// </summary>
	[NonSerialized]
	public static float size = 1;

	/// <summary>
	/// Root of the shown window, or null when nothing is shown. CloseCurrent clears it together
	/// with curCall.
	/// </summary>
	public GameObject curDisPlayObj;
	/// <summary>
	/// While this is non-null, new calls wait in waitingCalls instead of showing.
	/// </summary>
	public PopupCall curCall;
	/// <summary>
	/// First in, first out: Enqueue appends and ShowNext takes index 0.
	/// </summary>
	public List<PopupCall> waitingCalls = new List<PopupCall>();
	/// <summary>
	/// These fields point into the shown window. Show sets them only for kinds that have them, and
	/// CloseCurrent resets all of them to null.
	/// </summary>
	public UILabel curTitleLabel;
	public UILabel curTextLabel;
	public UIInput curInput;
	public FastBloom glowEffect;
	public Camera popupCamera;

	/// <summary>
	/// The first instance becomes the singleton and survives scene loads; any later instance
	/// destroys its own object.
	/// </summary>
	public virtual void Awake () {
		if(!singleTon) {
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		} else if(singleTon != this) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Makes the manager when there is none yet.
	/// </summary>
	public static void Inti () {
		if(singleTon) return;
		GameObject go = new GameObject("PopupManager");
		// AddComponent runs Awake at once, which sets singleTon, so the lines below can use it.
		go.AddComponent<PopupManager>();
		GameObject camObj = new GameObject("PopupCamera");
		camObj.transform.parent = go.transform;
		singleTon.popupCamera = camObj.AddComponent<Camera>();
		singleTon.glowEffect = camObj.AddComponent<FastBloom>();
		// Bloom stays off until SetGlowEffectEnable turns it on.
		singleTon.glowEffect.enabled = false;
	}

	/// <summary>
	/// Must come before the Call method it is meant for, because the next non-spinner call consumes
	/// it.
	/// </summary>
	public static void SetCallBack (GameObject obj, string method) {
		callBackObj = obj;
		callBackMethod = method;
	}

	/// <summary>
	/// True only while a window is built; calls that are merely waiting in the queue don't count.
	/// </summary>
	public static bool IsDisplaying () {
		return singleTon && singleTon.curDisPlayObj;
	}

	public static void CallPopupOneButton (string title, string text, string but1) {
		Call(new PopupCall { kind = "Buttons", title = title, text = text, buttons = new string[] { but1 } });
	}

	public static void CallPopupTwoButtons (string title, string text, string but1, string but2) {
		Call(new PopupCall { kind = "Buttons", title = title, text = text, buttons = new string[] { but1, but2 } });
	}

	public static void CallPopupThreeButtons (string title, string text, string but1, string but2, string but3) {
		Call(new PopupCall { kind = "Buttons", title = title, text = text, buttons = new string[] { but1, but2, but3 } });
	}

	/// <summary>
	/// Unlike the other button kinds, this one is built with the PopupFourButtons class, and its
	/// buttons answer through that class.
	/// </summary>
	public static void CallPopupFourButtons (string title, string text, string but1, string but2, string but3, string but4) {
		Call(new PopupCall { kind = "FourButtons", title = title, text = text, buttons = new string[] { but1, but2, but3, but4 } });
	}

	/// <summary>
	/// One button per part of buttons cut at "&lt;meow&gt;", and a cancel button unless cancel is
	/// "NoButton".
	/// </summary>
	public static void CallPopupMultiButtons (string buttons, string cancel) {
		bool noCancel = cancel == "NoButton";
		// For example "A<meow>b" gives buttons A and b plus the localized cancel. The match
		// ignores case, so "<MEOW>" also splits. An empty string gives one button with an empty
		// name, which ButtonCaption shows as the confirm text.
		List<string> names = new List<string>(Regex.Split(buttons, "<meow>", RegexOptions.IgnoreCase));
		if(!noCancel) names.Add(LocLang.GetLocString("_Cancel"));
		Call(new PopupCall { kind = "Buttons", title = string.Empty, text = string.Empty, buttons = names.ToArray() });
	}

	public static void CallAsshole (string text) {
		Call(new PopupCall { kind = "Asshole", text = text });
	}

	/// <summary>
	/// Takes away the spinner shown, or else the first one waiting.
	/// </summary>
	public static void CancelAsshole () {
		if(!singleTon) return;
		if(singleTon.curCall != null && singleTon.curCall.kind == "Asshole") {
			// Closing first clears curCall, so ShowNext can show the first waiting popup.
			singleTon.CloseCurrent();
			singleTon.ShowNext();
			return;
		}
		// Only the first waiting spinner found is removed; any further waiting spinners stay in
		// the queue.
		for(int i = 0; i < singleTon.waitingCalls.Count; i++)
			if(singleTon.waitingCalls[i].kind == "Asshole") {
				singleTon.waitingCalls.RemoveAt(i);
				return;
			}
	}

	/// <summary>
	/// Show reads equip.evolutionLevelMax to size the star arrays, so equip must be set.
	/// </summary>
	public static void CallEquipDisplayer (EquipInstance equip, string but1) {
		Call(new PopupCall { kind = "EquipDisplayer", equip = equip, buttons = new string[] { but1 } });
	}

	public static void CallItem (string itemKey) {
		Call(new PopupCall { kind = "Item", text = itemKey });
	}

	/// <summary>
	/// Show hands these to PopupBuyItem joined as "key&lt;meow&gt;count", so a count of 5 arrives
	/// as "key&lt;meow&gt;5".
	/// </summary>
	public static void CallBuyItem (string itemKey, int maxBuyCount) {
		Call(new PopupCall { kind = "BuyItem", text = itemKey, number = maxBuyCount });
	}

	/// <summary>
	/// Offers two items (e.g. the small and the big fuel can): a tap uses that item.
	/// </summary>
	public static void CallUseTwoItem (string text, string itemKey1, string itemKey2) {
		// Show uses only the first two entries, as item keys. The cancel button that Show builds
		// answers an empty name, and ButtonTap uses no item for an empty name.
		Call(new PopupCall { kind = "UseTwoItem", text = text, buttons = new string[] { itemKey1, itemKey2, string.Empty } });
	}

	public static void CallLongText (string text, string but1) {
		Call(new PopupCall { kind = "LongText", text = text, buttons = new string[] { but1 } });
	}

	/// <summary>
	/// Shows a picture scaled by scale; with tapToClose a tap on the picture closes it too. The
	/// callback method is called without an argument.
	/// </summary>
	public static void CallSimpleTexture (Texture tex, Vector2 scale, bool tapToClose) {
		Call(new PopupCall { kind = "SimpleTexture", texture = tex, textureScale = scale, flag = tapToClose, buttons = new string[] { "OK" } });
	}

	public static void CallWebview (string url, string but1) {
		// The url travels in text and reaches PopupWebviewDeluxe joined with the button name by
		// "<meow>".
		Call(new PopupCall { kind = "Webview", text = url, buttons = new string[] { but1 } });
	}

	/// <summary>
	/// The ok button answers the text typed (at most maxLength letters), the cancel button an
	/// empty string. With clearOnDeactive the field starts empty, otherwise with placeHolder.
	/// </summary>
	public static void CallOneLineInput (string text, string placeHolder, string okButton, string cancelButton, int maxLength, bool clearOnDeactive) {
		// ButtonTap compares the tapped name with buttons[0], so if the ok and cancel names are
		// equal, either button answers the typed text.
		Call(new PopupCall { kind = "OneLineInput", text = text, title = placeHolder, buttons = new string[] { okButton, cancelButton }, number = maxLength, flag = clearOnDeactive });
	}

	/// <summary>
	/// Changes the shown popup's text, and its title unless title is empty.
	/// </summary>
	public static void ChangePopupContent (string title, string text) {
		if(!singleTon) return;
		// This acts on whatever window is shown now, not on a queued call; a kind that set no
		// title label keeps its title unchanged.
		if(singleTon.curTitleLabel && !string.IsNullOrEmpty(title)) singleTon.curTitleLabel.text = title;
		if(singleTon.curTextLabel) singleTon.curTextLabel.text = text;
	}

	public static void SetOffset (Vector2 newOffset) {
		offset = newOffset;
		// The shown window moves at once, and windows built later get the new value in Show
		// through PlaceWindow.
		if(singleTon && singleTon.curDisPlayObj) singleTon.PlaceWindow(singleTon.curDisPlayObj);
	}

	public static void SetSize (float newSize) {
		size = newSize;
		if(singleTon && singleTon.curDisPlayObj) singleTon.PlaceWindow(singleTon.curDisPlayObj);
	}

	/// <summary>
	/// Does nothing when no bloom component is assigned.
	/// </summary>
	public virtual void SetGlowEffectEnable (bool enable) {
		if(glowEffect) glowEffect.enabled = enable;
	}

	public static void Call (PopupCall call) {
		// Ensures a manager exists even when none was placed in the scene.
		Inti();
		// A spinner has no buttons: the callback set before it is kept for the popup after it.
		if(call.kind != "Asshole") {
			call.callBackObj = callBackObj;
			call.callBackMethod = callBackMethod;
			// Cleared so that a callback set for one popup never carries over to a later one.
			callBackObj = null;
			callBackMethod = string.Empty;
		}
		singleTon.Enqueue(call);
	}

	public virtual void Enqueue (PopupCall call) {
		// A spinner gives way to any other popup. A new spinner only refreshes the shown spinner's
		// text, and any other call closes the spinner and takes its place. A spinner called while
		// a popup is shown waits in the queue like any other call.
		if(curCall != null && curCall.kind == "Asshole") {
			if(call.kind == "Asshole") {
				curDisPlayObj.GetComponent<PopupAssHole>().Reflesh(call.text);
				return;
			}
			CloseCurrent();
		}
		// For example, with popup A shown, a call for B waits; when a button on A is tapped,
		// ButtonTap shows B.
		if(curCall == null) Show(call);
		else waitingCalls.Add(call);
	}

	/// <summary>
	/// A popup's button was tapped: the popup closes, the callback gets the button's name, and
	/// the next waiting popup shows.
	/// </summary>
	public virtual void ButtonTap (string text) {
		// Spinners have no buttons, and a tap that arrives after the popup has closed finds
		// curCall null and is ignored.
		if(curCall == null || curCall.kind == "Asshole") return;
		// Kept in a local because CloseCurrent clears curCall.
		PopupCall call = curCall;
		string answer = text;
		// With number 5 and "abcdefg" typed, the ok button answers "abcde". Any other name answers
		// an empty string. curInput is read here because CloseCurrent below sets it to null.
		if(call.kind == "OneLineInput") answer = text == call.buttons[0] ? curInput.text.Substring(0, Mathf.Min(curInput.text.Length, call.number)) : string.Empty;
		// Closed before the callback runs, so a popup the callback opens is shown at once instead
		// of queuing behind this one.
		CloseCurrent();
		// UseTwoItem buttons are named by item key, so a non-empty name is the item to use.
		if(call.kind == "UseTwoItem" && !string.IsNullOrEmpty(text)) ItemManager.singleTon.UseItem(text, true);
		if(call.callBackObj && !string.IsNullOrEmpty(call.callBackMethod)) {
			// With DontRequireReceiver, a target that lacks the method is skipped without an
			// error.
			if(call.kind == "SimpleTexture") call.callBackObj.SendMessage(call.callBackMethod, SendMessageOptions.DontRequireReceiver);
			else call.callBackObj.SendMessage(call.callBackMethod, answer, SendMessageOptions.DontRequireReceiver);
		}
		// If the callback already showed a popup, curCall is set and the queue waits for that
		// popup; otherwise the next waiting call shows.
		if(curCall == null) ShowNext();
	}

	/// <summary>
	/// Leaves the queue untouched, so callers call ShowNext when the next call should appear.
	/// Destroy removes the window only at the end of the frame.
	/// </summary>
	public virtual void CloseCurrent () {
		if(curDisPlayObj) Destroy(curDisPlayObj);
		curDisPlayObj = null;
		curCall = null;
		curTitleLabel = null;
		curTextLabel = null;
		curInput = null;
	}

	public virtual void ShowNext () {
		// Does nothing on an empty queue.
		if(waitingCalls.Count == 0) return;
		PopupCall call = waitingCalls[0];
		waitingCalls.RemoveAt(0);
		Show(call);
	}

	public virtual void PlaceWindow (GameObject window) {
		// The offset is a fraction of the screen: offset (0.25, 0) on a 1280-pixel-wide screen
		// puts the window 320 units right of the manager.
		window.transform.localPosition = new Vector3(offset.x * Screen.width, offset.y * Screen.height, 0);
		window.transform.localScale = new Vector3(size, size, size);
	}

	/// <summary>
	/// Builds the window of a call, inactive while its parts are joined so the popup class wakes
	/// up with its fields set.
	/// </summary>
	public virtual void Show (PopupCall call) {
		curCall = call;
		GameObject window = new GameObject("Popup" + call.kind);
		window.SetActive(false);
		window.transform.parent = transform;
		// Placed once it is parented, so the current offset and size apply.
		PlaceWindow(window);
		// Set before any buttons are built, because AddButton gives each button curDisPlayObj as
		// its window.
		curDisPlayObj = window;
		if(call.kind == "Buttons") {
			curTitleLabel = AddLabel(window, "Title", call.title, 120);
			curTextLabel = AddLabel(window, "Text", call.text, 40);
			// Buttons stack downward 60 apart, so the first sits at -60 and the third at -180.
			// Their target is the manager, so taps go straight to ButtonTap.
			for(int i = 0; i < call.buttons.Length; i++)
				AddButton(window, gameObject, call.buttons[i], ButtonCaption(call.buttons[i]), -60 - 60 * i);
			window.SetActive(true);
		} else if(call.kind == "FourButtons") {
			// Here the buttons target the window rather than the manager, and their captions start
			// empty; Reflesh receives the title, the text and the four names joined by "<meow>".
			PopupFourButtons popup = window.AddComponent<PopupFourButtons>();
			popup.manager = this;
			popup.windowTF = AddChild(window, "Window").transform;
			popup.titleLabel = curTitleLabel = AddLabel(window, "Title", string.Empty, 120);
			popup.textLabel = curTextLabel = AddLabel(window, "Text", string.Empty, 40);
			popup.but1Label = AddButton(window, window, call.buttons[0], string.Empty, -60);
			popup.but2Label = AddButton(window, window, call.buttons[1], string.Empty, -120);
			popup.but3Label = AddButton(window, window, call.buttons[2], string.Empty, -180);
			popup.but4Label = AddButton(window, window, call.buttons[3], string.Empty, -240);
			// In this and the following branches the window is activated before Reflesh, so the
			// popup class has woken up with its fields set before it gets its data.
			window.SetActive(true);
			popup.Reflesh(call.title + "<meow>" + call.text + "<meow>" + string.Join("<meow>", call.buttons));
		} else if(call.kind == "Asshole") {
			PopupAssHole popup = window.AddComponent<PopupAssHole>();
			popup.manager = this;
			popup.textLabel = curTextLabel = AddLabel(window, "Text", string.Empty, -60);
			popup.assHole = AddChild(window, "Spinner").transform;
			popup.dotTF = AddChild(window, "Dot").transform;
			popup.dotPS = popup.dotTF.gameObject.AddComponent<ParticleSystem>();
			// The two dot positions sit 40 to the left and 40 to the right of the centre, and the
			// label sits below at -60.
			popup.dotPos1 = AddChild(window, "DotPos1").transform;
			popup.dotPos1.localPosition = new Vector3(-40, 0, 0);
			popup.dotPos2 = AddChild(window, "DotPos2").transform;
			popup.dotPos2.localPosition = new Vector3(40, 0, 0);
			window.SetActive(true);
			popup.Reflesh(call.text);
		} else if(call.kind == "EquipDisplayer") {
			PopupEquipDisplayer popup = window.AddComponent<PopupEquipDisplayer>();
			popup.manager = this;
			popup.myWindow = AddChild(window, "Window").transform;
			popup.iconBG = AddTexture(window, "IconBG", 160);
			popup.icon = AddTexture(window, "Icon", 160);
			popup.titleTextMesh = curTitleLabel = AddLabel(window, "Title", string.Empty, 120);
			popup.levelTextMesh = AddLabel(window, "Level", string.Empty, 80);
			popup.barsObj = AddChild(window, "Bars");
			popup.levelRateLabel = AddLabel(popup.barsObj, "LevelRate", string.Empty, 60);
			popup.levelBar = AddChild(popup.barsObj, "LevelBar").AddComponent<UIFilledSprite>();
			popup.infoTextMesh = curTextLabel = AddLabel(window, "Info", string.Empty, 0);
			// One filled star and one blank star object per evolution level, all created hidden; a
			// maximum of 0 gives empty arrays.
			int stars = call.equip.evolutionLevelMax;
			popup.eloStarts = new GameObject[stars];
			popup.eloBlankStars = new GameObject[stars];
			for(int i = 0; i < stars; i++) {
				popup.eloStarts[i] = AddChild(window, "Star" + i);
				popup.eloStarts[i].SetActive(false);
				popup.eloBlankStars[i] = AddChild(window, "BlankStar" + i);
				popup.eloBlankStars[i].SetActive(false);
			}
			popup.but1Label = AddButton(window, window, call.buttons[0], string.Empty, -120);
			// myBut is the button object itself, which is the label's parent.
			popup.myBut = popup.but1Label.transform.parent;
			// The upgrade button has no name, and its PopupButton's methodName is set to
			// ToUpgrade.
			popup.upgradeButtonLabel = AddButton(window, window, null, LocLang.GetLocString("PopupEquip_Upgrade"), -180);
			popup.upgradeButtonLabel.transform.parent.GetComponent<PopupButton>().methodName = "ToUpgrade";
			window.SetActive(true);
			popup.RefleshEquip(call.equip);
			popup.Reflesh(call.buttons[0]);
		} else if(call.kind == "Item") {
			PopupItem popup = window.AddComponent<PopupItem>();
			popup.manager = this;
			popup.window = AddChild(window, "Window").transform;
			popup.upGroup = AddChild(window, "UpGroup");
			popup.icon = AddTexture(popup.upGroup, "Icon", 160);
			popup.myNameLabel = curTitleLabel = AddLabel(popup.upGroup, "Name", string.Empty, 120);
			popup.myInfoLabel = AddLabel(popup.upGroup, "Info", string.Empty, 80);
			popup.dropGroup = AddChild(window, "DropGroup");
			// The drop group and the LevelDrop object start hidden; LevelDrop is handed over as
			// gotoLevelPrefab.
			popup.dropGroup.SetActive(false);
			popup.gotoInfoLabel = AddLabel(popup.dropGroup, "GotoInfo", LocLang.GetLocString("PopupEquip_DropLevel"), 40);
			popup.gotoInfoWindow = AddChild(popup.dropGroup, "GotoInfoWindow").transform;
			GameObject drop = AddChild(popup.dropGroup, "LevelDrop");
			drop.SetActive(false);
			popup.gotoLevelPrefab = drop.AddComponent<PopupEquipDeluxeLevelDrop>();
			popup.gotoLevelPrefab.myWindow = window;
			popup.gotoLevelPrefab.myDropLevelLabel = AddLabel(drop, "Level", string.Empty, 0);
			popup.gotoLevelPrefab.myDropLevelLeftLabel = AddLabel(drop, "Left", string.Empty, 0);
			popup.gotoLevelPrefab.nyGoToButton = AddChild(drop, "GoTo");
			GameObject desc = AddChild(window, "Desc");
			popup.descTextMesh = curTextLabel = AddLabel(desc, "Text", string.Empty, 0);
			popup.descWindow = AddChild(desc, "DescWindow").transform;
			popup.noGotoGroup = AddChild(window, "NoGotoGroup");
			AddButton(popup.noGotoGroup, window, null, LocLang.GetLocString("_Confirm"), -120).transform.parent.GetComponent<PopupButton>().methodName = "Confirm";
			window.SetActive(true);
			popup.Reflesh(call.text);
		} else if(call.kind == "BuyItem") {
			PopupBuyItem popup = window.AddComponent<PopupBuyItem>();
			popup.manager = this;
			popup.icon = AddTexture(window, "Icon", 160);
			popup.nameLabel = curTitleLabel = AddLabel(window, "Name", string.Empty, 120);
			popup.curGemLabel = AddLabel(window, "Gem", string.Empty, 100);
			popup.totalMaxBuyLabel = AddLabel(window, "MaxBuy", string.Empty, 80);
			popup.priceIncLabel = curTextLabel = AddLabel(window, "PriceInc", string.Empty, 60);
			popup.curCountLabel = AddLabel(window, "Count", string.Empty, 40);
			popup.onePriceLabel = AddLabel(window, "OnePrice", string.Empty, 20);
			popup.totalPriceLabel = AddLabel(window, "TotalPrice", string.Empty, 0);
			// methods and captions pair up by index, giving six buttons 40 apart, from -60 down to
			// -260.
			string[] methods = { "Dec", "Add", "ToMin", "ToMax", "Confirm", "Cancle" };
			string[] captions = { "-", "+", "Min", "Max", LocLang.GetLocString("_Confirm"), LocLang.GetLocString("_Cancel") };
			for(int i = 0; i < methods.Length; i++)
				AddButton(window, window, null, captions[i], -60 - 40 * i).transform.parent.GetComponent<PopupButton>().methodName = methods[i];
			window.SetActive(true);
			popup.Reflesh(call.text + "<meow>" + call.number);
		} else if(call.kind == "LongText") {
			PopupLongText popup = window.AddComponent<PopupLongText>();
			popup.manager = this;
			popup.textLabel = curTextLabel = AddLabel(window, "Text", string.Empty, 40);
			popup.but1Label = AddButton(window, window, call.buttons[0], string.Empty, -120);
			window.SetActive(true);
			// Reflesh is a coroutine run on the popup's own component, so it stops when the window
			// is destroyed.
			popup.StartCoroutine(popup.Reflesh(call.text + "<meow>" + call.buttons[0]));
		} else if(call.kind == "Webview") {
			PopupWebviewDeluxe popup = window.AddComponent<PopupWebviewDeluxe>();
			popup.manager = this;
			popup.myCamera = popupCamera;
			popup.myWindow = AddChild(window, "Window").transform;
			popup.myLeftDownAnchor = AddChild(window, "LeftDown").transform;
			// Together the two anchors mark a 400 by 300 area, from (-200, -150) to (200, 150).
			popup.myLeftDownAnchor.localPosition = new Vector3(-200, -150, 0);
			popup.myUpRightAnchor = AddChild(window, "UpRight").transform;
			popup.myUpRightAnchor.localPosition = new Vector3(200, 150, 0);
			popup.loadingLabel = AddLabel(window, "Loading", LocLang.GetLocString("_Loading"), 0);
			// The close button has no name, and its methodName is set to OnClosed.
			popup.but1Label = AddButton(window, window, null, string.Empty, -180);
			popup.closeButton = popup.but1Label.transform.parent.gameObject;
			popup.closeButton.GetComponent<PopupButton>().methodName = "OnClosed";
			window.SetActive(true);
			popup.StartCoroutine(popup.Reflesh(call.text + "<meow>" + call.buttons[0]));
		} else if(call.kind == "UseTwoItem") {
			curTextLabel = AddLabel(window, "Text", call.text, 80);
			for(int i = 0; i < 2; i++) {
				ConsumeItem item = ItemManager.singleTon.myItemDic[call.buttons[i]];
				// The caption is the item's name and its count, so a count of 3 reads "<name> x3";
				// the two item buttons sit at 0 and -60.
				AddButton(window, gameObject, call.buttons[i], item.GetName() + " x" + item.count, -60 * i);
			}
			// The cancel button's empty name tells ButtonTap not to use an item.
			AddButton(window, gameObject, string.Empty, LocLang.GetLocString("_Cancel"), -120);
			window.SetActive(true);
		} else if(call.kind == "SimpleTexture") {
			UITexture picture = AddTexture(window, "Picture", 0);
			picture.material.mainTexture = call.texture;
			picture.transform.localScale = new Vector3(call.textureScale.x, call.textureScale.y, 1);
			// With tapToClose, the picture gets a collider and a PopupButton named "OK", just like
			// the close button, so either tap ends the popup the same way.
			if(call.flag) {
				picture.gameObject.AddComponent<BoxCollider>();
				PopupButton tap = picture.gameObject.AddComponent<PopupButton>();
				tap.window = window;
				tap.target = gameObject;
				tap.buttonName = "OK";
			}
			// The name is "OK", but the caption here is the localized close text rather than
			// ButtonCaption's confirm text.
			AddButton(window, gameObject, "OK", LocLang.GetLocString("_Close"), -200);
			window.SetActive(true);
		} else if(call.kind == "OneLineInput") {
			curTextLabel = AddLabel(window, "Text", call.text, 80);
			GameObject inputObj = AddChild(window, "Input");
			curInput = inputObj.AddComponent<UIInput>();
			curInput.text = call.flag ? string.Empty : call.title;
			// Both buttons target the manager, which reads curInput in ButtonTap.
			AddButton(window, gameObject, call.buttons[0], ButtonCaption(call.buttons[0]), -60);
			AddButton(window, gameObject, call.buttons[1], ButtonCaption(call.buttons[1]), -120);
			window.SetActive(true);
		}
	}

	/// <summary>
	/// "OK" and an empty name show the localized confirm text.
	/// </summary>
	public virtual string ButtonCaption (string buttonName) {
		if(string.IsNullOrEmpty(buttonName) || buttonName == "OK") return LocLang.GetLocString("_Confirm");
		return buttonName;
	}

	public virtual GameObject AddChild (GameObject parent, string name) {
		GameObject child = new GameObject(name);
		// Setting the parent keeps the world transform, so the local position and scale are reset
		// afterwards.
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
		return child;
	}

	public virtual UILabel AddLabel (GameObject parent, string name, string text, float y) {
		GameObject child = AddChild(parent, name);
		// Only y is set, so every label is centred horizontally in its parent.
		child.transform.localPosition = new Vector3(0, y, 0);
		UILabel label = child.AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public virtual UITexture AddTexture (GameObject parent, string name, float y) {
		GameObject child = AddChild(parent, name);
		child.transform.localPosition = new Vector3(0, y, 0);
		UITexture tex = child.AddComponent<UITexture>();
		// Each texture gets its own new material, so setting mainTexture on one picture leaves the
		// others unchanged.
		tex.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		return tex;
	}

	/// <summary>
	/// A button object with a collider, a PopupButton sending ButtonTap(buttonName) to target, and
	/// a caption label under it, which is returned.
	/// </summary>
	public virtual UILabel AddButton (GameObject window, GameObject target, string buttonName, string caption, float y) {
		// Named from buttonName, or from the caption when buttonName is null, so "OK" gives
		// "ButtonOK".
		GameObject button = AddChild(window, "Button" + (buttonName ?? caption));
		button.transform.localPosition = new Vector3(0, y, 0);
		button.AddComponent<BoxCollider>();
		PopupButton popupButton = button.AddComponent<PopupButton>();
		// The window is curDisPlayObj, not the parent passed in, so buttons built inside a child
		// group such as NoGotoGroup still point at the whole popup window.
		popupButton.window = curDisPlayObj;
		popupButton.target = target;
		popupButton.buttonName = buttonName;
		return AddLabel(button, "Label", caption, 0);
	}
}
