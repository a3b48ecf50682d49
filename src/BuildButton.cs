/*
 * Passes a tap to GameControler along with the inspector-set buildIndex, so several buttons can
 * share one handler.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class BuildButton : MonoBehaviour
{
	public int buildIndex;

	public virtual void OnClick()
	{
		GameControler.singleTon.PlayerTapBuildButton(buildIndex);
	}

	public virtual void Main()
	{
	}
}
