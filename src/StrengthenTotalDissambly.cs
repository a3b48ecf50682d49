/*
 * A checkbox that is cleared on each enable and switches on each click. It passes myRarity and the
 * new state to StrengthenManager.ForceSelectUpgrade.
 */
using System;
using UnityEngine;

[Serializable]
public class StrengthenTotalDissambly : MonoBehaviour
{
	public int myRarity;

	public UISprite myChecker;

	public void OnEnable()
	{
		myChecker.enabled = false;
	}

	public void OnClick()
	{
		myChecker.enabled = !myChecker.enabled;
		StrengthenManager.singleTon.ForceSelectUpgrade(myRarity, myChecker.enabled);
	}

	public virtual void Main()
	{
	}
}
