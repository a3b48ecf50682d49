/*
 * Dispatches effects: finds a PatData by index or name and spawns wreck fire, track marks, exhaust
 * smoke and crater decals. detailLevel is read once from PlayerPrefs and used by PatData to thin
 * particle counts.
 */
using UnityEngine;
using System;


public class PatManager : MonoBehaviour
{
	public static PatManager singleTon;

	public PatData[] datas;

	string[] datasName;

	public Camera mainCam;

	public TankFire tankFirePrefab;

	public ParticleSystem trailPat;

	public ParticleSystem trailSmokePat;

	public Transform trailSmokePatTF;

	public SimpleTerrainDecal holePrefab;

	public static int detailLevel;

	ParticleSystem.Particle pat = new ParticleSystem.Particle();

	void Awake()
	{
		singleTon = this;
		// Names are cached in datas order, so a name lookup yields the index directly.
		datasName = new string[datas.Length];
		for (var i = 0; i < datas.Length; i++)
		{
			datasName[i] = datas[i].name;
		}
		detailLevel = PlayerPrefs.GetInt("graphicLevel", 0);
	}

	public void CallPat(int index, Transform pos)
	{
		CallPat(index, pos.position, pos.forward);
	}

	public void CallPat(string name, Vector3 pos, Vector3 forward)
	{
		// Unknown names are ignored.
		var i = Array.IndexOf(datasName, name);
		if (i != -1)
			CallPat(i, pos, forward);
	}

	public void CallPat(int index, Vector3 pos, Vector3 forward)
	{
		if (index < 0)
			return;
		var p = datas[index];
		// Shared effects are skipped off screen; forceClone effects always spawn, as copies, so
		// several play at once without moving each other.
		if (!p.forceClone && !CheckInCamera(pos))
			return;
		if (p.forceClone)
		{
			p = Instantiate(p) as PatData;
		}
		p.Emit(pos, forward);
	}

	public bool CheckInCamera(Vector3 pos)
	{
		var view = mainCam.WorldToViewportPoint(pos);
		// Only viewport x and y are tested against 0..1.
		return (view.x >= 0 && view.x <= 1 && view.y >= 0 && view.y <= 1);
	}

	public void CallTankFire(Transform unit)
	{
		if (unit != null)
		{
			var instance = Instantiate(tankFirePrefab) as TankFire;
			instance.scrap = unit;
			instance.gameObject.SetActive(true);
		}
	}

	public void CallTrailPat(Vector3 pos, float rot, float size)
	{
		// Each call emits one particle living 5 seconds, turned 90 degrees from rot.
		pat.position = pos;
		pat.lifetime = 5;
		pat.startLifetime = 5;
		pat.size = size;
		pat.rotation = rot + 90;
		pat.color = Color.white;
		trailPat.Emit(pat);
	}

	public void CallTrailSmokePat(Vector3 pos, float rot, float size)
	{
		trailSmokePatTF.position = pos + Vector3.up;
		trailSmokePat.Emit(1);
	}

	public void CallHole(Vector3 pos, float scale)
	{
		var dosagge = Instantiate(holePrefab) as SimpleTerrainDecal;
		dosagge.myTF.position = pos;
		// Scale varies randomly between 0.8 and 1.2 times the given factor, on top of the prefab
		// scale; yaw is random.
		dosagge.myTF.localScale *= scale * UnityEngine.Random.Range(0.8f, 1.2f);
		dosagge.myTF.localEulerAngles += Vector3.up * UnityEngine.Random.Range(0, 360f);
		dosagge.gameObject.SetActive(true);
	}
}
