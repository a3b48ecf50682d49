/*
 * StartFlash sets curColor to 1.2. Update then lowers it by 2 per second while blending the label
 * from flashColor back to noramlColor. Disabling during a flash resets the label to noramlColor.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class LabelColorFlash : MonoBehaviour
{
	public UILabel myLabel;

	public Color noramlColor;

	public Color flashColor;

	public float curColor;

	public LabelColorFlash()
	{
		noramlColor = Color.white;
		flashColor = Color.red;
	}

	public virtual void Update()
	{
		if (!(curColor <= 0))
		{
			curColor -= Time.deltaTime * 2;
			// Lerp clamps its factor, so for the first 0.1 s, while the value is above 1, the
			// label shows pure flashColor; the whole flash lasts 0.6 s.
			myLabel.color = Color.Lerp(noramlColor, flashColor, curColor);
		}
	}

	public virtual void StartFlash()
	{
		curColor = 1.2f;
	}

	public virtual void OnDisable()
	{
		if (!(curColor <= 0))
		{
			curColor = 0f;
			myLabel.color = noramlColor;
		}
	}

	public virtual void Main()
	{
	}
}
