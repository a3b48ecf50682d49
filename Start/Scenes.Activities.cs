// The lobby's activity windows (sign-in, missions, awards, gifts, happenings, reports, help, invite code).
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ActivityScreens()
	{
	}
}
