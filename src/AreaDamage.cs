/*
 * Spawns a short-lived spherical damage zone. Inti gives it an index, a side, damage and a radius,
 * then destroys it after two physics steps. Any unit of the other side whose rigidbody enters the
 * sphere in that window gets an area attack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

[Serializable]
public class AreaDamage : MonoBehaviour {
	public Transform myTF;
	public bool isPlayer;
	public float myDamage;
	public SphereCollider myCollider;
	public int myIndex;

	[NonSerialized]
	public static int globalIndex;

	[NonSerialized]
	public static Unit tempUnit;

	/// <summary>
	/// Indices run from 0 to 10000 and then wrap to 0, so a zone shares its index with the zone
	/// created 10001 zones earlier.
	/// </summary>
	public virtual IEnumerator Inti(bool _isPlayer, float damage, float radius) {
		myIndex = globalIndex;
		globalIndex++;
		if (globalIndex > 10000)
			globalIndex = 0;
		isPlayer = _isPlayer;
		myDamage = damage;
		myCollider.radius = radius;
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		Object.Destroy(gameObject);
	}

	public virtual void OnTriggerEnter(Collider other) {
		if (!other.attachedRigidbody) return;
		tempUnit = (Unit)other.attachedRigidbody.GetComponent(typeof(Unit));
		if (!tempUnit) return;
		if (tempUnit.playerSide == isPlayer) return;
		tempUnit.UnderAreaAttack(myIndex, myDamage, null, myTF.position, myCollider.radius, true, -1, null);
	}
}
