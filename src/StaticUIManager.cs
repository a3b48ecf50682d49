using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The lobby's fixed UI: the head bar with the player's resources, the static UI group the full
/// screen windows hide, and the account, help and service windows opened from the option buttons.
/// widgetUpBorder and widgetDownBorder are the world heights between which list items show.
/// </summary>
[Serializable]
public class StaticUIManager : MonoBehaviour
{
	[NonSerialized]
	public static StaticUIManager singleTon;
	[NonSerialized]
	public static float widgetUpBorder = 1;
	[NonSerialized]
	public static float widgetDownBorder = -1;
	/// <summary>
	/// 0 on a 3:2 screen, 1 on a 16:9 or longer one; screens move their edge UI by it.
	/// </summary>
	[NonSerialized]
	public static float uiAdjustForLongerScreen;

	public bool uiDisplaying = true;
	public GameObject staticUiGroup;
	public GameObject headGroup;
	public UILabel fuelLabel;
	public Transform upBorder;
	public Transform downBorder;
	public GameObject helpWindow;
	public GameObject olWindow;
	public GameObject changePsdWindow;
	public GameObject registerWindow;
	public GameObject emailWindow;

	public virtual void Awake () {
		singleTon = this;
		uiAdjustForLongerScreen = Mathf.Clamp01(((float)Screen.height / Screen.width - 1.5f) / (16f / 9f - 1.5f));
		if(upBorder) widgetUpBorder = upBorder.position.y;
		if(downBorder) widgetDownBorder = downBorder.position.y;
		FuelCapChanged();
	}

	// The head bar's energy follows the energy as it regenerates and is spent, not only its cap.
	public virtual void Update () {
		FuelCapChanged();
	}

	public virtual void FuelCapChanged () {
		if(fuelLabel) fuelLabel.text = (int)PlayerData.singleTon.playerEnergy + "/" + PlayerData.singleTon.playerEnergyMax;
	}

	public virtual void SetHeadActive (bool active) {
		if(headGroup) headGroup.SetActive(active);
	}

	public virtual IEnumerator StaticUiDisplay (bool display) {
		uiDisplaying = display;
		// Shown again one frame later, after the window that covered it is gone.
		if(display) yield return null;
		if(staticUiGroup) staticUiGroup.SetActive(display);
	}

	public virtual void OpenHelp () {
		helpWindow.SetActive(true);
	}

	public virtual void OpenOl () {
		olWindow.SetActive(true);
	}

	public virtual void OpenChangePsdWindow () {
		changePsdWindow.SetActive(true);
	}

	public virtual void OpenRegisterWindow () {
		registerWindow.SetActive(true);
	}

	public virtual void OpenEmailWindow () {
		emailWindow.SetActive(true);
	}
}
