// The equipment scenes: parts warehouse, strengthen, unit assembly, shard snatch; their lobby buttons.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void EquipmentButtons()
	{
	}

	static void PartManagement()
	{
	}

	static void UnitAssembly()
	{
	}

	static void DuoBao()
	{
	}
}
