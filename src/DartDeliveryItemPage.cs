/*
 * A tab that, each frame, shows itself as selected when DartDeliveryManager's curGroup equals
 * myIndex and grey otherwise; clicking it selects that group.
 */
using System;
using UnityEngine;

[Serializable]
public class DartDeliveryItemPage : MonoBehaviour
{
	public int myIndex;

	public UISprite myBg;

	public string myBgSelect;

	public string myBgNoSelect;

	public UILabel myLabel;

	public void Update()
	{
		if (DartDeliveryManager.singleTon.curGroup == myIndex)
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

	public void OnClick()
	{
		DartDeliveryManager.singleTon.SelectGroup(myIndex);
	}

	public virtual void Main()
	{
	}
}
