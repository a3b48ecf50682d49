/*
 * A click starts the assembly manager's UnEquipPart coroutine for slot myIndex.
 */
using UnityEngine;

[System.Serializable()]
public class UnequipPart: MonoBehaviour
{
	public int myIndex;

	void OnClick()
	{
		StartCoroutine(UnityAssemblyManager.singleTon.UnEquipPart (myIndex));
	}
}
