/*
 * A group tab that highlights itself each frame when its index matches the manager's current
 * group, and asks the manager to switch to its group when clicked.
 */
using UnityEngine;

[System.Serializable]
public class PartManagementItemPage : MonoBehaviour
{
	
	public PartManagementItemPage()
	{
	}

	public virtual void Update()
	{
		if (myIndex == PartManagementManager.singleTon.curGroupIndex)
		{
			myBg.spriteName = myBgSelect;
			myLabel.color = Color.white;
		}
		else
		{
			myBg.spriteName = myBgNoSelect;
			myLabel.color = Color.gray;
		}
	}

	public virtual void OnClick()
	{
		// Only the tab with index 1 is gated behind a level unlock.
		if (myIndex == 1 && !PlayerData.singleTon.CheckLevelUnlock(unlockLevel))
		{
			return;
		}
		PartManagementManager.singleTon.SelectGroup(myIndex);
	}

	public virtual void Main()
	{
	}

	
	public  int myIndex;

	public  UISprite myBg;

	public  string myBgSelect;

	public  string myBgNoSelect;

	public  UILabel myLabel;

	public  int unlockLevel;
}
