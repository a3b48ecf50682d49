/*
 * Shows the player's SUPERCHIP item count, refreshing the label every frame; Buy asks the item
 * manager to purchase one.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class SuperChipDisplayer : MonoBehaviour
{
	public UILabel myTextMesh;
		
	public virtual void Start()
	{

	
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
	    myTextMesh.text = string.Empty + ItemManager.singleTon.myItemDic["SUPERCHIP"].count;
	}

    public virtual void Buy()
    {
        ItemManager.singleTon.PlayerWantToBuyItem("SUPERCHIP", false);
    }
}
