/*
 * Each time it is enabled, sets the sprite name from spriteNames at the player's faction index,
 * and keeps the current sprite when the array is too short.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class NGUIChangeSpriteWithFunction : MonoBehaviour
{
	public UISprite mySprite;

	public string[] spriteNames;

	public virtual void OnEnable()
	{
		if (spriteNames.Length > GlobalOption.playerFaction)
		{
			mySprite.spriteName = spriteNames[GlobalOption.playerFaction];
		}
	}

	public virtual void Main()
	{
	}
}
