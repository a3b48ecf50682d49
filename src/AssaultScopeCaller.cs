/*
 * Calls AssaultScope.Call with this transform every frame, so the marker stays up while this is
 * enabled.
 */
using System;
using UnityEngine;

[Serializable]
public class AssaultScopeCaller : MonoBehaviour
{
	public Transform myTF;

	public void Awake()
	{
		myTF = transform;
	}

	public void Update()
	{
		AssaultScope.Call(myTF);
	}

	public virtual void Main()
	{
	}
}
