/*
 * Keeps a global instance that passes emit requests, together with its own particle data, to
 * NewParticleManager.
 */
using UnityEngine;
public class BoxOpenEffect : MonoBehaviour
{
	public static BoxOpenEffect singleTon;
	public NewParticleData myData;
	
	public void Awake()
	{
		singleTon=this;
	}
	public void Emit(Vector3 pos,float size)
	{
		NewParticleManager.singleTon.ParticleEmit(myData,pos,size);
	}
	
}
public partial class NewParticleData
{
	public string[] bottomSpriteNames;
	public GameObject ParticleSystemGameobject;
	public GameObject ParlorGameobject;
}
