/*
 * Launches a fired projectile in one of two ways. A notSolid bullet with speed resolves its hit at
 * once by raycasting along the aim. It stores what it struck in its DamageData, sets a delay equal
 * to travel time, optionally emits a tracer through BulletManager and hands the data to
 * DamageManager. Any other bullet keeps its object and follows an arc that UpdateSolidShell steps,
 * applying damage itself on the first hit. Every raycast uses the owner side's layer mask from
 * MainGameManager.
 */
using UnityEngine;

public partial class Bullet : MonoBehaviour
{
	public bool notSolid;

	public int patType;

	public int shootSoundIndex=-1;

	public int hitSoundIndex=-1;

	public float flySpeed;

	public DamageData data;

	public string hitGroundEffect;

	public string hitMachienEffect;

	public string hirCreatureEffect;

	public AnimationCurve solidBulletCurve;

	public float solidBulletLerp;

	public float solidBulletRange;

	public Vector3 solidBulletStartPos;

	public Vector3 solidBulletDir;

	public Transform solidBulletTrail;

	public float damageTextScale = 1f;

	static float rayTestMaxDistance = 200f;

	public float camShakeAmount;
	
	/// <summary>
	/// Needs data with an owner, and a firePos; null data destroys the bullet without effect.
	/// </summary>
	public void Inti(DamageData _data, Transform firePos)
	{
		if (_data == null)
		{
			Destroy(gameObject);
			return;
		}
		data = _data;
		data.camShakeAmount = camShakeAmount;
		data.damageDir = myTF.forward;
		data.damageTextScale = damageTextScale;
		myTF.position = firePos.position;
		if (notSolid && flySpeed > 0)
		{
			Vector3 dir;
			if (data.referTF != null)
			{
				// With a referTF the direction is measured from it rather than from the muzzle.
				dir = data.targetPosition - data.referTF.position;
			}else{
				dir = data.targetPosition - myTF.position;
			}
			if (dir != Vector3.zero)
				myTF.forward = dir;
			// With no preset target, the first collider within 200 units on the owner's check
			// layer decides the result: a unit, else a falling tree, else ground.
			if (data.target == null)
			{
				LayerMask lm;
				if (data.owner.playerSide)
					lm = MainGameManager.singleTon.playerUnitCheckLayer;
				else
					lm = MainGameManager.singleTon.enemyUnitCheckLayer;
				var ray = new Ray();
				ray.origin = myTF.position;
				ray.direction = myTF.forward;
				RaycastHit rch;
				if (Physics.Raycast(ray, out rch, rayTestMaxDistance,lm))
				{
					var impactComponent = rch.transform.GetComponentInParent<UnitLogic>();

					var fallTree = (TreeFall)null;
					if (impactComponent == null)
						fallTree = rch.transform.GetComponentInParent<TreeFall>();
					if (impactComponent != null)
					{
						data.target = impactComponent;
						data.effectDir = -myTF.forward;
						data.effectPos = rch.point;
						data.effectType = SelectEffectType(data.target);
					}
					else if (fallTree != null) {
						data.targetTree = fallTree;
						data.effectDir = -myTF.forward;
						data.effectPos = rch.point;
						data.effectType = SelectEffectType(data.target);
					} else {
						data.effectDir = Vector3.forward;
						data.effectPos = rch.point;
						data.effectType = hitGroundEffect;
					}
					data.targetPosition = rch.point;
				}
				else
					data.targetPosition = ray.GetPoint(rayTestMaxDistance);
			}
			else
			{
				LayerMask lm;
				if (data.owner.playerSide)
					lm = MainGameManager.singleTon.playerUnitCheckLayer;
				else
					lm = MainGameManager.singleTon.enemyUnitCheckLayer;
				RaycastHit rch;
				// With a preset target this ray only pulls the end point back to the first
				// blocker; the target itself is kept.
				if (Physics.Raycast(new Ray() { origin = myTF.position, direction = data.targetPosition - myTF.position }, out rch, rayTestMaxDistance, lm))
				{
					data.targetPosition = rch.point;
				}
				else
				{

				}
				data.effectPos = data.targetPosition;
				data.effectDir = -myTF.forward;
				data.effectType = SelectEffectType(data.target);
			}
			// Travel time becomes the damage delay: 50 units at flySpeed 100 gives 0.5 seconds.
			data.delay = (myTF.position - data.targetPosition).magnitude / flySpeed;
			if (patType >= 0)
				BulletManager.CallPat(this);
		} else {
			myTF.forward = firePos.forward;
			solidBulletLerp = 0;
			// The arc is parametrised by lerp, from 0 at the muzzle to 1 at the target point.
			solidBulletRange = Vector3.Distance(myTF.position, data.targetPosition);
			solidBulletStartPos = myTF.position;
			solidBulletDir = (data.targetPosition - myTF.position).normalized;
		}
		data.hitSoundIndex = hitSoundIndex;
		if (shootSoundIndex != -1)
			MainGameManager.singleTon.PlaySound(shootSoundIndex);
		// Hitscan and zero-speed shots end here; a zero-speed shot still ran the arc setup above
		// before being destroyed.
		if (notSolid || flySpeed == 0)
		{
			DamageManager.Add(data);
			Destroy(gameObject);
			return;
		}
	}

	void UpdateSolidShell()
	{
		if (Time.timeScale == 0)
			return;
		if (!notSolid)
		{
			var formerPos = myTF.position;
			// Lerp advances by flySpeed/range per second: range 20 and speed 10 give 0.5 per
			// second, reaching the target after 2 seconds.
			solidBulletLerp += flySpeed / solidBulletRange * Time.deltaTime;
			// With nothing hit, the shell flies on past the target and is removed at twice the
			// range.
			if (solidBulletLerp >= 2)
			{
				Destroy(gameObject);
				return;
			}
			myTF.position = GetSolidBulletPosition(solidBulletLerp);
			myTF.forward = myTF.position - formerPos;
			LayerMask lm;
			if (data.owner.playerSide)
				lm = MainGameManager.singleTon.playerUnitCheckLayer;
			else
				lm = MainGameManager.singleTon.enemyUnitCheckLayer;
			var ray = new Ray();
			ray.origin = formerPos;
			ray.direction = myTF.forward;
			// No movement would give a zero direction, so that frame's raycast is skipped.
			if (myTF.position == formerPos)
				return;
			RaycastHit rch;
			// Casting from the previous position over the step length catches colliders passed
			// between frames.
			if (Physics.Raycast(ray, out rch, (myTF.position - formerPos).magnitude, lm))
			{
				var impactComponent = rch.transform.GetComponentInParent<UnitLogic>();
				var fallTree = (TreeFall)null;
				if (impactComponent == null)
					fallTree = rch.transform.GetComponentInParent<TreeFall>();
				if (impactComponent != null)
				{
					data.target = impactComponent;
					data.effectDir = -myTF.forward;
					data.effectPos = rch.point;
					data.effectType = SelectEffectType(data.target);
				}
				else if (fallTree != null)
				{ 
					data.targetTree = fallTree;
					data.effectDir = -myTF.forward;
					data.effectPos = rch.point;
					data.effectType = SelectEffectType(data.target);
				}
				else {
					data.effectDir = Vector3.right;
					data.effectPos = rch.point;
					data.effectType = hitGroundEffect;
					// Only ground hits ask for a crater decal when the damage is applied.
					data.needHole = true;
				}
				data.targetPosition = rch.point;
				// Damage applies at once here, not through DamageManager's delay queue.
				data.Apply();
				Destroy(gameObject);
				return;
			}
		}
	}

	void OnDestroySolidShell()
	{
		if (solidBulletTrail != null)
		{
			// Unparenting keeps the trail alive when the bullet object is destroyed, since
			// children go with their parent.
			solidBulletTrail.parent = null;
		}
	}

	/// <summary>
	/// Null units and types other than Machine or Creature give an empty name, which Apply treats
	/// as no effect.
	/// </summary>
	private string SelectEffectType(UnitLogic unit)
	{
		if (!unit)
			return string.Empty;
		if (unit.myType == UnitType.Machine)
			return hitMachienEffect;
		if (unit.myType == UnitType.Creature)
			return hirCreatureEffect;
		return string.Empty;
	}

	Vector3 GetSolidBulletPosition(float lerp)
	{
		Vector3 pos = solidBulletStartPos + solidBulletDir * solidBulletRange * lerp;
		// A curve value of 0.1 at lerp 0.5 over range 20 lifts the shell 2 units above the
		// straight line.
		float hight = solidBulletCurve.Evaluate(lerp) * solidBulletRange;
		pos += Vector3.up * hight;
		return pos;
	}

	void OnTriggerEnter(Collider other)
	{
	}
}
