/*
 * A tab button: a click switches the shared daTing screen to this button's panel and marks it
 * selected, and each frame it shows white text with the pressed sprite when selected, grey
 * otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public class daTingSelectButtonClick : MonoBehaviour
{
	public int button;

	public UISprite bgSelect;

	public UILabel lable;

	public virtual void OnClick()
	{
		daTing.dating.WindowShow(button);
		daTing.dating.selectButtonNum = button;
	}

	public virtual void Update()
	{
		if (daTing.dating.selectButtonNum == button)
		{
			lable.color = Color.white;
			bgSelect.spriteName = "ItemBox_SideButtonDown";
		}
		else
		{
			lable.color = Color.gray;
			bgSelect.spriteName = "ItemBox_SideButton";
		}
	}

	public virtual void Main()
	{
	}
}
