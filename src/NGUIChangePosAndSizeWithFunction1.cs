/*
 * At start, sets local position and scale from the entries at the player's faction index, skipping
 * either array if it is too short, and then removes itself so this happens only once.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class NGUIChangePosAndSizeWithFunction1 : MonoBehaviour
{
	public Vector3[] myPos;

	public Vector3[] mySize;

	public virtual void Start()
	{
		if (myPos.Length > GlobalOption.playerFaction)
		{
			transform.localPosition = myPos[GlobalOption.playerFaction];
		}
		if (mySize.Length > GlobalOption.playerFaction)
		{
			transform.localScale = mySize[GlobalOption.playerFaction];
		}
		Object.Destroy(this);
	}

	public virtual void Main()
	{
	}
}
