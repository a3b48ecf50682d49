/*
 * Shows an equipment item's icon over its background and opens the equipment detail popup when
 * clicked.
 */
using UnityEngine;

[System.Serializable]
public class EquipIcon : MonoBehaviour
{
	public EquipInstance myEquip;
	
	public UITexture iconBG;
	public UITexture icon;
	
	public void Inti (EquipInstance equip){
		myEquip=equip;
		iconBG.material=IconManager.GetIconBg(equip,true);
		icon.material=IconManager.GetIcon(equip,true);
	}
	
	public void OnClick (){
		// Clicks do nothing until Inti has assigned an equipment instance.
		if(myEquip){
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallEquipDisplayer(myEquip,"OK");
		}
	}
	
	public void Main (){}
}
