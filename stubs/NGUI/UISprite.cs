// Stand-in for NGUI's UISprite: a widget drawing one sprite of an atlas, named by spriteName.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName;
}
