/*
 * Emits a set of particle systems together at one position. A shared instance moves, emits and
 * returns to the origin. A forceClone copy destroys itself after its longest particle lifetime.
 * For bullet tracers, particle lifetime and speed are first set so particles end at the bullet's
 * target.
 */
using UnityEngine;

public class PatData : MonoBehaviour
{
	public Transform myTF;

	public OnePat[] pats;

	public bool forceClone;

	public float cloneLifeTime;

	void Start()
	{
		if (forceClone)
		{
			foreach (var p in pats)
			{
				cloneLifeTime = Mathf.Max(cloneLifeTime, p.ps.startLifetime + p.ps.startDelay);
			}
		}
	}

	public void Emit(Vector3 pos, Vector3 forward)
	{
		if (!myTF)
		{
			myTF = transform;
		}
		myTF.position = pos;
		myTF.forward = forward;
		for (i = 0; i < pats.Length; i++)
		{
			if (pats[i].count > 1 && PatManager.detailLevel == 0)
			{
				// Low detail halves counts by integer division, so 5 gives 2.
				pats[i].ps.Emit(pats[i].count / 2);
			}
			else
			{
				pats[i].ps.Emit(pats[i].count);
			}
		}
		if (forceClone)
			Destroy(gameObject, cloneLifeTime);
		else
			myTF.position = Vector3.zero;
	}

	public void Emit(Bullet blt)
	{
		SyncBulletData(blt);
		Emit(blt.myTF.position, blt.myTF.forward);
	}

	public void SyncBulletData(Bullet blt)
	{
		foreach (var p in pats)
		{
			p.SyncBulletData(blt);
		}
	}

	static int i;
}

[System.Serializable]
public class OnePat
{
	public ParticleSystem ps;

	public int count;

	public void SyncBulletData(Bullet blt)
	{
		// Lifetime equals travel time: 30 units at speed 60 gives 0.5 seconds.
		ps.startLifetime = (blt.myTF.position - blt.data.targetPosition).magnitude / blt.flySpeed;
		ps.startSpeed = blt.flySpeed;
	}
}
