/*
 * Applies the localized picture for myPicKey to a material, using the Renderer's material when
 * none is assigned and removing itself when none is found. It adds its GameObject once to
 * LocLang.langChangeCbs so OnLangChange can reload the picture, and removes it again in OnDestroy.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class LocTexture : MonoBehaviour
{
	public Material myTexture;

	public string myPicKey;

	public virtual void Start()
	{
		if (!myTexture)
		{
			myTexture = ((Renderer)GetComponent(typeof(Renderer))).material;
		}
		if (!myTexture)
		{
			Object.Destroy(this);
			return;
		}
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
