/*
 * Holds pending hits until their delay runs out, and defines DamageData, which carries everything
 * one hit needs. Add applies zero-delay data at once and queues the rest. Each LateUpdate counts
 * every queued entry down and applies those reaching zero. Apply damages one target or every unit
 * in a radius, knocks trees over, and adds crater, effect, shake and sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageManager : MonoBehaviour
{
	public static DamageManager singleTon;

	public List<DamageData> dmgs = new List<DamageData>();

	void Awake()
	{
		singleTon = this;
	}

	void LateUpdate()
	{
		CoolDown();
	}

	public static void Add(DamageData data)
	{
		if (data.delay <= 0)
		{
			data.Apply();
			return;
		}
		else
		{
			// One frame's deltaTime offsets the decrement CoolDown makes in this same frame's
			// LateUpdate.
			data.delay += Time.deltaTime;
			singleTon.dmgs.Add(data);
		}
	}

	void CoolDown()
	{
		// Iterating backwards lets entries be removed in place.
		for (var i = dmgs.Count - 1; i >= 0; i--)
		{
			dmgs[i].CoolDown();
			if (dmgs[i].delay <= 0)
			{
				dmgs[i].Apply();
				dmgs.RemoveAt(i);
			}
		}
	}
}

[System.Serializable]
public class DamageData
{
	public float damage;

	public float armorPrc;

	public float damageRate;

	public float delay;

	public Vector3 damageDir;

	public UnitLogic target;

	public TreeFall targetTree;

	public UnitLogic owner;

	public Transform referTF;

	public Vector3 targetPosition;

	public Vector3 effectPos;

	public Vector3 effectDir;

	public string effectType=string.Empty;

	public float damageRadius;

	public Vector3 exploPoint;

	public bool playerSide;

	public bool friendlyFire;

	public float camShakeAmount;

	public int hitSoundIndex=-1;

	public float damageTextScale=1;

	public bool needHole;

	public string attackerType;

	public Dictionary<string,float> myAddProp;

	public void CoolDown()
	{
		delay -= Time.deltaTime;
	}

	public void Apply()
	{
		// A zero radius hits only the stored target and tree; any other radius ignores them and
		// searches the sphere.
		if (damageRadius == 0)
		{
			if (target != null)
			{
				target.UnderAttack(this);
			}
			if (targetTree != null)
			{
				targetTree.Fall(damageDir);
			}
		}
		else
		{
			LayerMask lm;
			// friendlyFire takes the neutral mask, otherwise the mask of the owner's side.
			if (friendlyFire)
				lm = MainGameManager.singleTon.neutralUnitCheckLayer;
			else if (playerSide)
				lm = MainGameManager.singleTon.playerUnitCheckLayer;
			else
				lm = MainGameManager.singleTon.enemyUnitCheckLayer;

			var units = new List<UnitLogic>();
			exploPoint = targetPosition;
			var hits = Physics.OverlapSphere(targetPosition, damageRadius, lm);
			foreach (var hit in hits)
			{
				var impactComponent = hit.GetComponentInParent<UnitLogic>();
				// The list stops a unit with several colliders being hit more than once; a
				// collider whose unit is already listed falls through to the tree lookup.
				if (impactComponent != null && !units.Contains(impactComponent))
				{
					units.Add(impactComponent);
				}
				else
				{
					var impactComponent1 = hit.GetComponentInParent<TreeFall>();
					if (impactComponent1 != null)
					{
						// Trees fall away from the blast centre.
						impactComponent1.Fall(impactComponent1.myTF.position - targetPosition);
					}
				}
			}
			foreach (var unit in units)
			{
				unit.UnderAttack(this);
			}
			if (needHole)
			{
				// A radius of 4 gives a hole scale of (1+2)*0.6 = 1.8.
				PatManager.singleTon.CallHole(exploPoint,(1f+damageRadius*0.5f)*0.6f);
			}
		}
		if (effectType != string.Empty)
		{
			PatManager.singleTon.CallPat(effectType, effectPos, effectDir);
		}

		// Shake from several hits in one frame adds up.
		CameraShake.shakeAmount += camShakeAmount;
		if (hitSoundIndex != -1)
			MainGameManager.singleTon.PlaySound(hitSoundIndex);
	}
}
