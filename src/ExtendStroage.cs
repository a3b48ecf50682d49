/*
 * Clicking forwards a request to the player data to extend the backpack.
 */
using UnityEngine;

[System.Serializable]
public class ExtendStroage : MonoBehaviour
{
	
	public ExtendStroage()
	{
	}

	public virtual void OnClick()
	{
		PlayerData.singleTon.TryExtendBackPack();
	}

	public virtual void Main()
	{
	}
}
