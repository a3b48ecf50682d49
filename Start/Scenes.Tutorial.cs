// The new player's cut scenes and tutorial battle, and the game's debug screens (Test).
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void CutScene()
	{
	}

	static void FakeMainGame()
	{
	}

	static void Test()
	{
	}
}
