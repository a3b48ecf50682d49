// The campaign scenes: level map, elite levels, sweep and raid, arena, boss event; their lobby buttons.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void CampaignButtons()
	{
	}

	static void LevelSelect()
	{
	}

	static void Elite()
	{
	}
}
