using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class DynamicFontLang : MonoBehaviour
{
	public TextMesh myTextMesh;

	public string myText;

	public bool alwaysRefleshing;

	/// <summary>
	/// The text comes from the localization key configured in myText. Without alwaysRefleshing, the component
	/// removes itself after setting it once.
	/// </summary>
	public virtual void Awake()
	{
		myTextMesh.text = LocLang.GetLocString(myText);
		if (!alwaysRefleshing)
		{
			Object.Destroy(this);
		}
	}

	public virtual void Update()
	{
		if (alwaysRefleshing)
		{
			myTextMesh.text = LocLang.GetLocString(myText);
		}
	}

	public virtual void Main()
	{
	}
}
