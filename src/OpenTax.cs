/*
 * On click, starts TaxManager's OnClick coroutine on this object.
 */
using System;
using UnityEngine;

[Serializable]
public class OpenTax : MonoBehaviour
{
	public void Start()
	{
	}

	public void OnClick()
	{
		StartCoroutine(TaxManager.singleTon.OnClick());
	}

	public virtual void Main()
	{
	}
}
