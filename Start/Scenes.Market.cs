// The shop scenes: black market with its limited draws, mystery shop, medal shop; their lobby buttons.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void MarketButtons()
	{
	}

	static void EquipMarket()
	{
	}

	static void MysShop()
	{
	}

	static void AmmShop()
	{
	}
}
