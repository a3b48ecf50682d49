// Stand-in for NGUI's UITexture: a widget drawing a whole texture through its material.
// mainTexture is the texture the widget draws: setting it draws it at once (and puts it in the
// material); a texture put straight into the material is drawn after MarkAsChanged.
using UnityEngine;

public class UITexture : UIWidget
{
	public Material material;

	Texture mDrawn;

	public Texture mainTexture
	{
		get { return mDrawn != null ? mDrawn : (material != null ? material.mainTexture : null); }
		set
		{
			mDrawn = value;
			if (material != null) material.mainTexture = value;
		}
	}

	// Tells the widget its material changed: it draws the material's texture from now on.
	public void MarkAsChanged()
	{
		if (material != null) mDrawn = material.mainTexture;
	}
}
