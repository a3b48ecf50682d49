// The world screens: dart delivery, tax and city map, grab slave, guild hall; their lobby buttons.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void WorldButtons()
	{
	}
}
