/*
 * Selection marker that moves onto a clicked item while keeping its own depth.
 */
using UnityEngine;

[System.Serializable]
public class ItemSelectedForItemBox : MonoBehaviour
{
	[System.NonSerialized]
	public static ItemSelectedForItemBox singleTon;

	public Transform myTF;
	
	public virtual void Awake ()
	{
		// Each instance replaces the static reference, so the last one awakened is the one Call
		// moves.
		singleTon = this;
		myTF = transform;
	
	}
	
	public static void Call(Transform tf)
	{
		// Copies x and y from the target but keeps the marker's own z.
		singleTon.myTF.position = new Vector3(tf.position.x,tf.position.y,singleTon.myTF.position.z);
	}
	
	public virtual void Main() 
	{
	}
}
