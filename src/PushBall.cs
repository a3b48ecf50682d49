/*
 * Briefly enables a sphere collider at a point with an explosion effect, then destroys itself.
 * Call is a coroutine and only runs through StartCoroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PushBall : MonoBehaviour {
	public Transform myTF;
	public SphereCollider myCol;
	public void Awake()
	{
		myCol.enabled = false;
	}
	
	public IEnumerator Call(Vector3 pos, float radius)
	{
		myTF.position = pos;
		myCol.enabled = true;
		myCol.radius = radius;
		GameManager.singleTon.CallExplo(7, myTF.position + Vector3.up * 5, radius * 10);
		yield return new WaitForSeconds(0.1f);
		// The collider is active for 0.1 seconds, and the object is destroyed 0.1 seconds after
		// that.
		myCol.enabled = false;
		Destroy(gameObject,0.1f);
	}
}
