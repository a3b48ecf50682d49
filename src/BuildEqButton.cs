/*
 * A click starts an equipment draw at the level set in myIndex.
 */
using UnityEngine;
public class BuildEqButton : MonoBehaviour
{
	public int myIndex;
	public void OnClick()
	{
		StartCoroutine(BlackMarketManager.singleTon.BuildAEquip(myIndex));
	}
	
}
