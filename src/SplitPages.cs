using System;
using UnityEngine;

/// <summary>
/// A row of page tabs: SetPage lights the tab of the page shown and darkens the others.
/// </summary>
[Serializable]
public class SplitPages : MonoBehaviour
{
	public GameObject[] pageLights;

	public virtual void SetPage (int page) {
		for(int i = 0; i < pageLights.Length; i++)
			pageLights[i].SetActive(i == page);
	}
}
