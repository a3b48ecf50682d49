using UnityEngine;

/// <summary>
/// The ring shown around the tapped unit of FriendUnitsDisplayer. It follows the slot it was
/// given; updateMode picks which of its layouts shows (slots at the edges lay it out inwards).
/// </summary>
[System.Serializable]
public class FriendUnitDetailRing : MonoBehaviour
{
	public Transform myTF;
	public Transform target;
	public GameObject[] modeLayouts;
	public int updateMode;

	public virtual void Inti(Transform pos, UnitData unit, int mode)
	{
		target = pos;
		updateMode = mode;
		gameObject.SetActive(true);
		for (int i = 0; i < modeLayouts.Length; i++)
			modeLayouts[i].SetActive(i == updateMode);
		LateUpdate();
	}

	public virtual void LateUpdate()
	{
		if (target)
			myTF.position = target.position;
	}
}
