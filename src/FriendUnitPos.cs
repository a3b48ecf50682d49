using UnityEngine;

/// <summary>
/// One slot of FriendUnitsDisplayer's army view. It holds the unit shown there; a tap on it
/// opens that unit's details.
/// </summary>
[System.Serializable]
public class FriendUnitPos : MonoBehaviour
{
	public int myIndex;
	public UnitData myUnit;

	public virtual void OnClick()
	{
		// An empty slot does nothing.
		if (myUnit != null)
			FriendUnitsDisplayer.singleTon.ClickUnit(myIndex, myUnit);
	}
}
