/*
 * One emission preset: an index into NewParticleManager.myPats, plus particle size, lifetime and
 * count.
 */
using UnityEngine;

[System.Serializable]
public class OneEmit
{
	public int index;
	public float size;
	public float life;
	public int count;
}
