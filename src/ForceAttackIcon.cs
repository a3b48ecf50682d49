/*
 * Each LateUpdate, keeps the marker over GameManager's forced enemy target, copying the target's x
 * and z while keeping its own height. If there is no target, or the target is waiting to explode,
 * the marker is moved to x = 999.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class ForceAttackIcon : MonoBehaviour
{
	[NonSerialized]
	public static ForceAttackIcon singleTon;

	public Transform myTF;

	public virtual void Awake()
	{
		singleTon = this;
	}

	public virtual void LateUpdate()
	{
		if (GameManager.singleTon.forceEnemyUnit && GameManager.singleTon.forceEnemyUnit.myStat != UnitStat.waitForExplod)
		{
			myTF.position = new Vector3(GameManager.singleTon.forceEnemyUnit.myTF.position.x, myTF.position.y, GameManager.singleTon.forceEnemyUnit.myTF.position.z);
			return;
		}
		Vector3 position = myTF.position;
		position.x = 999;
		myTF.position = position;
	}

	public virtual void Main()
	{
	}
}
