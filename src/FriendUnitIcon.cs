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

	/// <summary>
	/// Follows the friend unit only in the arrange phase and otherwise parks at y = -1000.
	/// GameManager is checked for existence before it is read.
	/// </summary>
	public virtual void LateUpdate()
	{
		if ((bool)UnitLogic.friendUnit && (bool)GameManager.singleTon && GameManager.singleTon.arrangePhase)
		{
			myTF.position = UnitLogic.friendUnit.myTF.position;
			return;
		}
		int x = 0;
		int y = -1000;
		int z = 0;
		Vector3 vector = new Vector3(x, y, z);
		myTF.position = vector;
	}

	public virtual void Main()
	{
	}
}
