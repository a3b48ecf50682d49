/*
 * Shows a localized picture on a UITexture, using the one on the same object if none is assigned
 * and removing itself if there is none. It adds its GameObject to LocLang.langChangeCbs, reloads
 * the picture for myPicKey in OnLangChange, and removes itself from the list when destroyed.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class LocPic : MonoBehaviour
{
	public UITexture myTexture;

	public string myPicKey;

	public virtual void Start()
	{
		if (!myTexture)
		{
			myTexture = (UITexture)GetComponent(typeof(UITexture));
		}
		if (!myTexture)
		{
			Object.Destroy(this);
			return;
		}
		// The Contains check keeps the object from being added to the list twice.
		if (!LocLang.langChangeCbs.Contains(gameObject))
		{
			LocLang.langChangeCbs.Add(gameObject);
		}
		myTexture.mainTexture = LocLang.GetLocPic(myPicKey);
	}

	public virtual void OnDestroy()
	{
		if (LocLang.langChangeCbs.Contains(gameObject))
		{
			LocLang.langChangeCbs.Remove(gameObject);
		}
	}

	public virtual void OnLangChange()
	{
		myTexture.mainTexture = LocLang.GetLocPic(myPicKey);
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
