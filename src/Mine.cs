/*
 * Holds a one-shot mine laid by side 0 or 1. It explodes on the first unit of the other side that
 * enters its trigger, damaging that unit and destroying itself.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

[Serializable]
public class Mine : MonoBehaviour {
	public Transform myTF;
	public float myRadius;
	public float myDamage;
	public int playerSide;
	public bool exploded;

	public Mine() {
		myRadius = 0.5f;
	}

	public virtual void Inti(int side, float damage) {
		playerSide = side;
		myDamage = damage;
	}

	public virtual void OnTriggerEnter(Collider other) {
		Unit unit = null;
		if (other.attachedRigidbody)
			unit = (Unit)other.attachedRigidbody.GetComponent(typeof(Unit));
		// A player unit sets it off unless playerSide is 0, and an enemy unit unless it is 1, so
		// any other value triggers on both sides.
		if (unit)
			if (unit.playerSide && playerSide != 0 || !unit.playerSide && playerSide != 1)
				Explo(unit);
	}

	public virtual void Explo(Unit collideUnit) {
		// exploded stops repeat triggers before the deferred Destroy takes effect.
		if (exploded)
			return;
		exploded = true;
		GameManager.singleTon.CallExplo(8, myTF.position + Vector3.up * 5, 3);
		collideUnit.UnderAttack(myDamage, null, myTF.position, 1, false, -1, null);
		Object.Destroy(gameObject);
	}
}
