/*
 * A check box that asks the part management manager to force upgrade selection for one rarity on
 * or off, flipping its state and check mark on each click and clearing them on enable.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class TotalDissambly : MonoBehaviour
{
    public Int32 myRarity;
    public Boolean isSelected;

    public UISprite myChecker;

    public virtual void OnEnable()
    {
        isSelected = false;
        myChecker.enabled = false;
    }

    public virtual void OnClick()
    {
        PartManagementManager.singleTon.ForceSelectUpgrade(myRarity, !isSelected);
        isSelected = !isSelected;
        myChecker.enabled = isSelected;
    }
}
