/*
 * Emits particles from a fixed set of systems. Each OneEmit preset in a NewParticleData selects a
 * system in myPats by index and sets its size, lifetime and count before emitting. Awake stores
 * the instance in singleTon.
 */
using UnityEngine;

[System.Serializable]
public class NewParticleManager : MonoBehaviour {
		
	[System.NonSerialized]
	public static NewParticleManager singleTon;
	
	public NewParticleData myData;
	
	public ParticleSystem[] myPats;
	
	public bool xyPanel = false;
	
	public void Awake()
	{
		singleTon = this;
	}

	public void ParticleEmit(NewParticleData data, Vector3 pos)
	{
		foreach(OneEmit ee in data.myDatas)
		{
			ParticleEmit(ee.index, pos, ee.size, ee.life, ee.count);
		}
	}
	
	public void ParticleEmit(NewParticleData data, Vector3 pos, float sizeMulitply)
	{
		foreach(OneEmit ee in data.myDatas)
		{
			// The multiplier scales only particle size, not lifetime or count.
			ParticleEmit(ee.index, pos, ee.size * sizeMulitply, ee.life, ee.count);
		}
	}
	
	public void ParticleEmit(int index, Vector3 pos, float size, float life, int count)
	{
		// With xyPanel, the emitter keeps its own z and takes x and y from pos; otherwise it keeps
		// its y and takes x and z.
		if(xyPanel)
		myPats[index].transform.position = new Vector3(pos.x, pos.y, myPats[index].transform.position.z);		else
		myPats[index].transform.position = new Vector3(pos.x, myPats[index].transform.position.y , pos.z);
		myPats[index].startSize = size;
		myPats[index].startLifetime = life;
		myPats[index].Emit(count);
	}
}
