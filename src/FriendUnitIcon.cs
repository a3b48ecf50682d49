/*
 * Each LateUpdate, puts the marker on UnitLogic.friendUnit while GameManager is in its arrange
 * phase; otherwise it parks the marker at y = -1000.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class FriendUnitIcon : MonoBehaviour
{
	[NonSerialized]
	public static FriendUnitIcon singleTon;

	public Transform myTF;

	public virtual void Awake()
	{
		singleTon = this;
	}

	public virtual void LateUpdate()
	{
		if (UnitLogic.friendUnit && GameManager.singleTon && GameManager.singleTon.arrangePhase)
		{
			myTF.position = UnitLogic.friendUnit.myTF.position;
			return;
		}
		myTF.position = new Vector3(0, -1000, 0);
	}

	public virtual void Main()
	{
	}
}
