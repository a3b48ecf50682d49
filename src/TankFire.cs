/*
 * Keeps fire and smoke on a wreck for 15 to 18 seconds.
 */
using UnityEngine;

public class TankFire : MonoBehaviour
{
	public Transform myTF;

	public float lifeTime;

	public Transform scrap;

	public ParticleSystem fireEmitter;

	public ParticleSystem smokeEmitter;

	void Start()
	{
		lifeTime = Random.Range(15f, 18f);
	}

	void Update()
	{
		if (scrap != null)
			myTF.position = scrap.position;
		lifeTime -= Time.deltaTime;
		// Flames stop with 12 seconds left, so a lifetime of 16 burns for 4 seconds, then only
		// smokes.
		if (lifeTime <= 12)
			fireEmitter.emissionRate = 0;
		if (lifeTime <= 0 || scrap == null)
		{
			fireEmitter.emissionRate = 0;
			smokeEmitter.emissionRate = 0;
			Destroy(this);
		}
	}
}
