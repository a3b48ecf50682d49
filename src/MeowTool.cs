/*
 * Static transform helpers for aiming, layers and hierarchy checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeowTool
{
	/// <summary>
	/// Gives the Euler angles turning tf.forward toward target, each wrapped into -180..180, so 270
	/// becomes -90; zero when tf sits on the target.
	/// </summary>
	public static Vector3 GetRotationForTransformForward(Transform tf,Vector3 target)
	{
		Vector3 re;
		if (tf.position == target)
			return Vector3.zero;
		var fromto = Quaternion.FromToRotation(tf.forward, target - tf.position);
		re = fromto.eulerAngles;
		if(re.x>180)
			re.x=re.x-360;
		if(re.y>180)
			re.y=re.y-360;
		if(re.z>180)
			re.z=re.z-360;
		return re;
	}

	public static void SetLayer(Transform tf, int layer)
	{
		tf.gameObject.layer = layer;
		for (int i = 0; i < tf.childCount; i++)
			SetLayer(tf.GetChild(i), layer);
	}

	/// <summary>
	/// True when parent is child itself or an ancestor other than the hierarchy root, which the
	/// loop never adds.
	/// </summary>
	public static bool IsChild(Transform parent, Transform child)
	{
		List<Transform> temp = new List<Transform>();
		while (child.parent != null)
		{
			temp.Add(child);
			child = child.parent;
		}
		return temp.Contains(parent);
	}
}
