/*
 * Loads bullet prefabs by name from Resources and moves them onto the player or enemy bullet
 * layer. Each bullet's tracer request goes to the PatData at its patType index.
 */
using UnityEngine;

public class BulletManager : MonoBehaviour
{
	public static BulletManager singleTon;

	public PatData[] patDatas;

	void Awake()
	{
		singleTon = this;
	}

	public static Bullet CreatBullet(string key, bool playerSide)
	{
		var origin = Instantiate(Resources.Load("Main/Bullet/" + key, typeof(GameObject))) as GameObject;
		var bullet = origin.GetComponent<Bullet>();
		int layer;
		if (playerSide)
			layer = LayerMask.NameToLayer("PlayerBullet");
		else
			layer = LayerMask.NameToLayer("EnemyBullet");
		// The layer is set recursively, so child colliders join the side layer too.
		MeowTool.SetLayer(origin.transform, layer);
		return bullet;
	}

	public static void CallPat(Bullet blt)
	{
		singleTon.patDatas[blt.patType].Emit(blt);
	}

	public static void SetBulletLayer(Transform bullet, bool playerSide)
	{
	}
}
