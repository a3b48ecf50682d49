/*
 * Each frame, shows the color mask selected on the assembly manager: its swatch color, its
 * localized name, its cost and its VIP requirement, with the cost or VIP line wrapped in NGUI red
 * markup when the player falls short.
 */
using UnityEngine;

[System.Serializable()]
public class ColorMaskInfo : MonoBehaviour
{

	public ColorMask curCM;

	public UITexture colorDisplayer;
	public UILabel nameLabel;
	public UILabel costLabel;
	public UILabel vipLabel;


	public void Update ()
	{
		curCM = UnityAssemblyManager.singleTon.newColor;
		if (curCM != null)
		{
			colorDisplayer.color = curCM.color;
			nameLabel.text = LocLang.GetLocString("ColorName_" + curCM.key);
			
			
			// Money equal to the cost counts as affordable, so only a real shortfall turns this
			// line red.
			if (PlayerData.singleTon.playerMoney >= curCM.cost)
				costLabel.text = LocLang.GetLocString("_Cost") + "\n" + curCM.cost;
			else
				costLabel.text = "[ff0000]" + LocLang.GetLocString("_Cost") + "\n" + curCM.cost + "[-]";
			
			if (PlayerData.singleTon.playerVipLevel >= curCM.vipNeed)
				vipLabel.text = LocLang.GetLocString("_VipNeed") + curCM.vipNeed;
			else
				vipLabel.text = "[ff0000]" + LocLang.GetLocString("_VipNeed") + curCM.vipNeed + "[-]";
		}
		
	}
}
