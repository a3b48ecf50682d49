/*
 * Shakes this object's local position through iTween, up to 20 units on x and y, for 0.3 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AnimShake : MonoBehaviour
{
	public void Shake()
	{
		Hashtable args = iTween.Hash("amount", new Vector3(20f, 20f, 0f), "time", 0.3f, "islocal", true);
		iTween.ShakePosition(gameObject, args);
	}

	public virtual void Main()
	{
	}
}
