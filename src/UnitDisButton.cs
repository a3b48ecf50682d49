/*
 * A click starts the unit-select manager's PlayerDisUnit coroutine for slot myIndex.
 */
using UnityEngine;

[System.Serializable()]
public class UnitDisButton : MonoBehaviour
{

	public int myIndex;

	void OnClick()
	{
		StartCoroutine(UnitSelectManager.singleTon.PlayerDisUnit(myIndex));
	}
}
