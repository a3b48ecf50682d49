using System;
using UnityEngine;

/// <summary>
/// The scene button of the battle screens: it goes only when every storage (tanks, parts,
/// drivers) is within its limit; otherwise PlayerData asks to sell, upgrade or extend.
/// </summary>
[Serializable]
public class NGUITapAndGoToAnotherSceneIfEverythineFine : NGUITapAndGoToAnotherScene
{
	public override void OnClick () {
		for(int i = 0; i < 3; i++)
			if(!PlayerData.singleTon.ChekPartCountAvailible(i)) return;
		base.OnClick();
	}
}
