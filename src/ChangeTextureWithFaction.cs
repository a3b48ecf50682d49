/*
 * At start, sets the UI texture's material to the entry of myTextures at the player's faction
 * index, and leaves it unchanged when the array is too short.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class ChangeTextureWithFaction : MonoBehaviour
{
	public UITexture myUI;

	public Texture[] myTextures;

	public virtual void Start()
	{
		if (myTextures.Length > GlobalOption.playerFaction)
		{
			myUI.material.mainTexture = myTextures[GlobalOption.playerFaction];
		}
	}

	public virtual void Main()
	{
	}
}
