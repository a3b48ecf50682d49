/*
 * Fills a UILabel with localized text, using the UILabel on the same object when none is assigned
 * and removing itself if there is none. With newType, the text comes from LocLang by the key in
 * myText. Otherwise it is GetACutFormString of myText with "{l}" and GlobalOption.langIndex.
 * Without alwaysRefleshing, it sets the text once in Awake and then removes itself.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class NGUILang : MonoBehaviour
{
	public UILabel myTextMesh;

	public string myText;

	public bool newType;

	public bool alwaysRefleshing;

	public virtual void Awake()
	{
		if (!myTextMesh)
		{
			myTextMesh = (UILabel)GetComponent(typeof(UILabel));
			if (!myTextMesh)
			{
				Object.Destroy(this);
				return;
			}
		}
		if (newType)
		{
			myTextMesh.text = LocLang.GetLocString(myText);
		}
		else
		{
			myTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(myText, "{l}", GlobalOption.langIndex);
		}
		if (!alwaysRefleshing)
		{
			Object.Destroy(this);
		}
	}

	public virtual void Update()
	{
		// Refreshing every frame means a change of language or key shows up without reloading the
		// component.
		if (alwaysRefleshing)
		{
			if (newType)
			{
				myTextMesh.text = LocLang.GetLocString(myText);
			}
			else
			{
				myTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(myText, "{l}", GlobalOption.langIndex);
			}
		}
	}

	public virtual void Main()
	{
	}
}
