/*
 * Tab button for one item group: each frame it shows the selected or unselected look by comparing
 * its index with ItemUIManager's current group, and a click selects that group.
 */
using UnityEngine;

[System.Serializable]
public class ItemPage : MonoBehaviour
{
	public int myIndex;
	public UISprite myBg;
	public string myBgSelect;
	public string myBgNoSelect;
	
	public UILabel myLabel;

	public virtual void Update ()
	{
		if(ItemUIManager.singleTon.curGroupindex ==  myIndex)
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
	
	public virtual void OnClick ()
	{
		ItemUIManager.singleTon.SelectGroup(myIndex);
	}
	
	public virtual void Main() 
	{	
	}
}
