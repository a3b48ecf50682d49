/*
 * Flies a projectile from its owner toward a unit, a point, or another projectile and deals damage
 * on arrival. For blockable shots, Inti registers the bullet in its side's missile list so that
 * other bullets can shoot it down through UnderAttack, and OnDestroy removes it again. Plain shots
 * slide straight to a fixed point in Update. Missiles steer toward a live unit, retarget when it
 * is lost, burn fuel, and are also checked by the CheckMissileExplo coroutine. Hits end in Explo,
 * which destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

[Serializable]
public partial class Bullet : MonoBehaviour {
	public Transform myTF;
	public Renderer myMat;
	public PropAddDic myBuff;
	public float myAcc;
	public float mySpeed;
	public Unit myTarget;
	public Bullet myMissileTarget;
	public bool isShootMissile;
	public Unit myOwner;
	public Vector3 myTargetPos;
	public bool playerSide;
	public float myDamage;
	public float myAP;
	public float nearsetRange;
	public float myExploRadius;
	public int myExploEffectType;
	public float myExploEffectSize;
	public float damageDealt;
	public bool isMissile;
	public bool blockAble;
	public float blockHp;
	public float blockFlashTime;
	public int missileHp;
	public bool haveSmoke;
	public int smokeType;
	public float smokeSize;
	public float myFuel;
	public float myCanHitFuel;
	public float cantHitValue;
	public Transform mySmokePos;
	public Vector3 lastSmokePos;
	public float myRotateSpeed;
	private float missileSearchEnemyCountDown;
	public bool isAoe;
	public float aoeRange;
	public bool haveForce;
	public bool haveSpark;
	public int mySound;
	public int animBeforeDelay;
	public float exploDelay;
	
	[NonSerialized]
	public static float blockHpRate = 0.3f;

	public Bullet() {
		myAcc = 0.1f;
		mySpeed = 10;
		myExploRadius = 0.5f;
		myExploEffectSize = 2;
		smokeType = 5;
		smokeSize = 1;
		myFuel = 5;
		myCanHitFuel = 4.5f;
		mySound = -1;
		animBeforeDelay = -1;
	}

	public virtual void Inti(Unit target, Vector3 targetPos, Unit owner, float damage, float AP, float acc, PropAddDic buff) {
		myAcc = acc;
		myAP = AP;
		Inti(target, null, targetPos, owner, damage, buff);
	}

	/// <summary>
	/// Shooting at a projectile stores -1 as myAP, while the unit overload above stores the given
	/// AP.
	/// </summary>
	public virtual void Inti(Bullet target, Vector3 targetPos, Unit owner, float damage, float acc, PropAddDic buff) {
		myAcc = acc;
		myAP = -1;
		Inti(null, target, targetPos, owner, damage, buff);
	}

	public virtual void Inti(Unit target, Bullet missileTarget, Vector3 targetPos, Unit owner, float damage, PropAddDic buff) {
		myBuff = buff;
		tempVector3 = targetPos - myTF.position;
		// Targets closer than nearsetRange are pushed out along the same direction. With
		// nearsetRange 2 and a point 0.5 away, the aim point becomes 2 away.
		if (tempVector3.magnitude < nearsetRange) {
			tempVector3 = tempVector3.normalized * nearsetRange;
			targetPos = myTF.position + tempVector3;
		}
		if (target) {
			myTarget = target;
			myMissileTarget = null;
			// Only unit targets get scatter, a random offset inside a sphere of radius myAcc.
			// Projectile targets are aimed at exactly.
			myTargetPos = targetPos + Random.insideUnitSphere * myAcc;
		} else if (missileTarget) {
			isShootMissile = true;
			myTarget = null;
			myMissileTarget = missileTarget;
			myTargetPos = targetPos;
		} else {
			// With neither target, the bullet removes itself before owner is read, so owner is
			// only needed when a target is given.
			Object.Destroy(gameObject);
			return;
		}
		myOwner = owner;
		playerSide = owner.playerSide;
		myDamage = damage;
		if (blockAble) {
			if (playerSide)
				GameManager.singleTon.playerMissileList.Add(this);
			else
				GameManager.singleTon.enemyMissileList.Add(this);
			// A blockable shot can absorb 30% of its own damage from interceptors before it is
			// destroyed; for example, 100 damage gives a blockHp of 30.
			blockHp = damage * blockHpRate;
		}
	}

	public virtual void Start() {
		if (isMissile)
			StartCoroutine(CheckMissileExplo());
	}

	/// <summary>
	/// Runs every 0.25 s alongside Update and measures flat distance to the target's nearest point
	/// rather than its pivot, so large units are hit at their edge. A lost target makes the missile
	/// detonate.
	/// </summary>
	public virtual IEnumerator CheckMissileExplo() {
		for (; ; ) {
			yield return new WaitForSeconds(0.25f);
			if (myTarget) {
				tempVector3 = myTarget.GetNearestPoint(myTF.position);
				tempVector3 -= myTF.position;
				tempVector3.y = 0;
				if (tempVector3.magnitude <= myExploRadius) {
					GameManager.singleTon.CallExplo(myExploEffectType, myTF.position + myTF.up * 1 + Vector3.up * 1, myExploEffectSize);
					if (isAoe)
						GameManager.singleTon.CreatAreaDamage(myTF.position, myDamage, aoeRange, 2, myAP, myBuff);
					else
						damageDealt = myTarget.UnderAttack(myDamage, myOwner, myTF.position, -1, haveForce, myAP, myBuff);
					Explo();
				}
			} else {
				GameManager.singleTon.CallExplo(myExploEffectType, myTF.position + myTF.up * 1 + Vector3.up * 1, myExploEffectSize);
				Explo();
			}
		}
	}

	public virtual void Update() {
		if (data != null) { UpdateSolidShell(); return; }	// a shell of the new battle (Inti with DamageData): 002's part of this class
		if (isMissile) {
			// With the default fuel of 5 and can-hit fuel of 4.5, cantHitValue is -1 for the first
			// half second, which inverts FaceToward's turn direction, and +1 afterwards. At zero
			// fuel the missile detonates.
			myFuel -= Time.deltaTime;
			if (myFuel > myCanHitFuel)
				cantHitValue = -1;
			else {
				cantHitValue = 1;
				if (myFuel <= 0) {
					GameManager.singleTon.CallExplo(myExploEffectType, myTF.position + myTF.up * 1 + Vector3.up * 10, myExploEffectSize);
					// Explo only schedules destruction, so the rest of this frame's Update still
					// runs.
					Explo();
				}
			}
			if (myTarget) {
				FaceToward(myTarget.myTF.position);
				myTF.position = myTF.position + myTF.forward * mySpeed * Time.deltaTime;
				tempVector3 = myTarget.myTF.position;
				tempVector3 -= myTF.position;
				tempVector3.y = 0;
				if (tempVector3.magnitude <= myExploRadius) {
					GameManager.singleTon.CallExplo(myExploEffectType, myTF.position + myTF.forward * 0.75f + Vector3.up * 1, myExploEffectSize);
					if (isAoe)
						GameManager.singleTon.CreatAreaDamage(myTF.position, myDamage, aoeRange, 2, myAP, myBuff);
					else
						damageDealt = myTarget.UnderAttack(myDamage, myOwner, myTF.position, -1, haveForce, myAP, myBuff);
					Explo();
				}
			} else {
				// A lost target is replaced by the one SearchATarget returns, and failing that by
				// the enemy base. If both are missing, the missile detonates.
				myTarget = GameManager.singleTon.SearchATarget(myTF.position, playerSide);
				if (!myTarget)
					myTarget = GameManager.singleTon.GetEnemyBase(playerSide);
				if (!myTarget) {
					GameManager.singleTon.CallExplo(myExploEffectType, myTF.position + myTF.up * 1 + Vector3.up * 1, myExploEffectSize);
					Explo();
				}
			}
		} else {
			// MoveToward returns true once the flat target point is reached. exploDelay then holds
			// the bullet in place, and resetting animBeforeDelay to -1 makes the pre-delay effect
			// play only once.
			if (MoveToward(myTargetPos)) {
				if (exploDelay > 0) {
					if (animBeforeDelay != -1) {
						GameManager.singleTon.CallExplo(animBeforeDelay, myTF.position + Vector3.up * -3, myExploEffectSize);
						animBeforeDelay = -1;
					}
					exploDelay -= Time.deltaTime;
					return;
				}
				// Shots at projectiles skip the impact effect. Damage goes to the area first if
				// isAoe is set, then to a targeted projectile, then to a unit.
				if (!isShootMissile) {
					if (isAoe)
						GameManager.singleTon.CallExplo(myExploEffectType, myTF.position + Vector3.up * 1, myExploEffectSize);
					else
						GameManager.singleTon.CallExplo(myExploEffectType, myTF.position + myTF.forward * 0.75f + Vector3.up * 1, myExploEffectSize);
				}
				if (isAoe)
					GameManager.singleTon.CreatAreaDamage(myTF.position, myDamage, aoeRange, 2, myAP, myBuff);
				else if (myMissileTarget)
					damageDealt = myMissileTarget.UnderAttack(myDamage, myBuff);
				else if (myTarget)
					damageDealt = myTarget.UnderAttack(myDamage, myOwner, myTF.position, myExploRadius, haveForce, myAP, myBuff);
				Explo();
			}
		}
		// A smoke puff is spawned each time the emitter has moved more than 0.5 units, and only
		// when the graphic level is above 0.
		if (haveSmoke)
			if (GlobalOption.graphicLevel > 0)
				if ((lastSmokePos - mySmokePos.position).magnitude > 0.5f) {
					lastSmokePos = mySmokePos.position;
					GameManager.singleTon.CallExplo(smokeType, mySmokePos.position + new Vector3(0, 5, 0), Random.Range(0.8f, 1.2f) * smokeSize);
				}
		if (!(blockFlashTime <= 0))
			if (myMat) {
				// After a block hit sets blockFlashTime to 1, it falls by 5 per second, fading the
				// material from red to grey in 0.2 s.
				blockFlashTime -= Time.deltaTime * 5;
				if (!(blockFlashTime >= 0))
					blockFlashTime = 0;
				myMat.material.color = Color.Lerp(Color.grey, Color.red, blockFlashTime);
			}
	}

	public virtual void OnDestroy() {
		OnDestroySolidShell();
		if (blockAble)
			if (playerSide)
				GameManager.singleTon.playerMissileList.Remove(this);
			else
				GameManager.singleTon.enemyMissileList.Remove(this);
		if (mySound != -1)
			AudioManager.PlaySound(mySound);
	}

	private float foo;

	private Vector3 tempVector3;

	/// <summary>
	/// Turns about the y axis by the smaller of this frame's turn step and the remaining angle. The
	/// direction is set by which side of the bullet the flattened point lies on in local space,
	/// scaled by cantHitValue. Returns true once forward is within 0.01 of the direction to the
	/// point.
	/// </summary>
	public virtual bool FaceToward(Vector3 pos) {
		pos.y = myTF.position.y;
		tempVector3 = (pos - myTF.position);
		foo = Vector3.Angle(myTF.forward, tempVector3);
		tempVector3 = myTF.InverseTransformPoint(pos);
		if (tempVector3.x > 0)
			myTF.Rotate(new Vector3(0, Mathf.Min(myRotateSpeed * Time.deltaTime, foo), 0) * cantHitValue);
		else
			myTF.Rotate(new Vector3(0, Mathf.Min(myRotateSpeed * Time.deltaTime, foo), 0) * -1 * cantHitValue);
		return (((myTF.forward - (pos - myTF.position).normalized).magnitude >= 0.01f) ? 0 : 1) != 0;
	}

	/// <summary>
	/// Moves on the bullet's own height plane. If the remaining distance fits within this frame's
	/// step, it snaps onto the point and returns true.
	/// </summary>
	public virtual bool MoveToward(Vector3 pos) {
		float foo;
		pos.y = myTF.position.y;
		foo = (pos - myTF.position).magnitude;
		int k;
		if (foo <= mySpeed * Time.deltaTime) {
			myTF.position = pos;
			k = 1;
		} else {
			myTF.position = myTF.position + (pos - myTF.position).normalized * mySpeed * Time.deltaTime;
			k = 0;
		}
		return k != 0;
	}

	/// <summary>
	/// The spark hit effect plays only if the last damage call reported more than zero.
	/// </summary>
	public virtual void Explo() {
		if (!(damageDealt <= 0))
			if (haveSpark)
				GameManager.singleTon.CallHit(3, myTF, myTF.forward * 0.75f + Vector3.up * 0.5f, 45);
		Object.Destroy(gameObject);
	}

	/// <summary>
	/// Non-blockable bullets ignore interceptor fire and report 0. Blockable ones lose blockHp,
	/// detonate at zero or below, start the red flash if they have a renderer, and report the full
	/// damage.
	/// </summary>
	public virtual float UnderAttack(float damage, PropAddDic buff) {
		float result;
		if (!blockAble)
			result = 0;
		else {
			blockHp -= damage;
			if (blockHp <= 0) {
				GameManager.singleTon.CallExplo(myExploEffectType, myTF.position + myTF.up * 1 + Vector3.up * 1, myExploEffectSize);
				Explo();
			}
			if (myMat)
				blockFlashTime = 1;
			result = damage;
		}
		return result;
	}
}
